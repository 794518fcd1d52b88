using System.Net;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The first check runs after 60 s. While offline it shows the block screen and hides GUIOFF and
/// alert, and it restores both once the connection is back.
/// </summary>
public class InternetGamePlay : MonoBehaviour
{
	public RectTransform AccessTransform;

	public Transform GUIOFF;

	public Alert alert;

	public bool Net;

	public bool stop;

	public float time;

	private void Start()
	{
		this.time = 60f;
		// "Offline" is set to 1 by InternetChec.BUY when the offline pass was bought.
		if (PlayerPrefs.GetInt("Offline") == 1)
		{
			base.enabled = false;
		}
	}

	private void Update()
	{
		this.time -= 1f * Time.deltaTime;
		if (this.time <= 0f)
		{
			this.Net = InternetGamePlay.CheckForInternetConnection();
			this.time = 60f;
			this.stop = true;
		}
		if (this.stop)
		{
			if (!this.Net)
			{
				if (!this.AccessTransform.gameObject.active)
				{
					this.AccessTransform.gameObject.SetActive(true);
					this.GUIOFF.gameObject.SetActive(false);
					this.alert.enabled = false;
				}
			}
			else if (this.AccessTransform.gameObject.active)
			{
				this.AccessTransform.gameObject.SetActive(false);
				this.GUIOFF.gameObject.SetActive(true);
				this.alert.enabled = true;
			}
		}
	}

	public void Restert()
	{
		// This forces a check on the next Update instead of waiting up to 60 s.
		this.time = 0f;
	}

	public static bool CheckForInternetConnection()
	{
		bool result;
		try
		{
			using (WebClient client = new WebClient())
			{
				using (client.OpenRead("http://www.google.com"))
				{
					result = true;
				}
			}
		}
		catch
		{
			result = false;
		}
		return result;
	}
}
