/*
 * Checks for an internet connection every 60 seconds during play. While the latest result is
 * offline, it shows AccessTransform, hides GUIOFF and disables the Alert component. A later online
 * result reverses all three.
 */
using System.Net;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;

public class InternetGamePlay : MonoBehaviour
{
	public RectTransform AccessTransform;

	public Transform GUIOFF;

	public Alert alert;

	public bool Net;

	public bool stop;

	public float time;

	private Task<bool> check;

	private void Start()
	{
		this.time = 60f;
		// InternetChec.BUY sets this to 1 after spending five StarsAds, which switches these
		// checks off.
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
			// The check runs off the main thread, so a slow network holds up no frame; its result
			// is taken in the first frame after it ends.
			this.check = Task.Run(() => InternetGamePlay.CheckForInternetConnection());
			this.time = 60f;
		}
		if (this.check != null && this.check.IsCompleted)
		{
			this.Net = this.check.Result;
			this.check = null;
			this.stop = true;
		}
		// stop stays false until the first check finishes, so nothing is shown or hidden before
		// that.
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
		// Zero makes the next Update start a check at once instead of waiting out the 60 seconds.
		this.time = 0f;
	}

	public static bool CheckForInternetConnection()
	{
		try
		{
			using (WebClient client = new WebClient())
			{
				using (client.OpenRead("http://www.google.com"))
				{
					return true;
				}
			}
		}
		catch
		{
			return false;
		}
	}
}
