using System.Net;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This component gates the start screen. The first check runs after 2 s, then one every 5 s. While
/// offline it disables GeyData unless five stars buy an offline pass.
/// </summary>
public class InternetChec : MonoBehaviour
{
	public GeyData GeyData;

	public RectTransform AccessTransform;

	public RectTransform SOff;

	public RectTransform SOn;

	public Text TextStars;

	public bool Net;

	public bool stop;

	public float time;

	private Task<bool> check;

	private void Start()
	{
		if (PlayerPrefs.GetInt("StarsAds") >= 5)
		{
			this.SOff.gameObject.SetActive(false);
			this.SOn.gameObject.SetActive(true);
		}
		else
		{
			this.SOff.gameObject.SetActive(true);
			this.SOn.gameObject.SetActive(false);
		}
		PlayerPrefs.SetInt("Offline", 0);
		this.time = 2f;
	}

	private void Update()
	{
		this.TextStars.text = string.Empty + PlayerPrefs.GetInt("StarsAds");
		this.time -= 1f * Time.deltaTime;
		if (this.time <= 0f)
		{
			// The check runs off the main thread, so a slow network holds up no frame; its result
			// is taken in the first frame after it ends.
			this.check = Task.Run(() => InternetChec.CheckForInternetConnection());
			this.time = 5f;
		}
		if (this.check != null && this.check.IsCompleted)
		{
			this.Net = this.check.Result;
			this.check = null;
			this.stop = true;
		}
		// stop stays false until a check has run, so the default false Net cannot raise the block
		// screen early.
		if (!this.Net && this.stop && !this.AccessTransform.gameObject.active)
		{
			this.AccessTransform.gameObject.SetActive(true);
			this.GeyData.enabled = false;
		}
	}

	public void BUY()
	{
		if (PlayerPrefs.GetInt("StarsAds") >= 5)
		{
			PlayerPrefs.SetInt("StarsAds", PlayerPrefs.GetInt("StarsAds") - 5);
			this.AccessTransform.gameObject.SetActive(false);
			this.GeyData.enabled = true;
			this.GeyData.time2 = 1f;
			PlayerPrefs.SetInt("Offline", 1);
			// Disabling this component ends checks for the session. Setting "Offline" to 1 also
			// makes InternetGamePlay disable itself at Start.
			base.enabled = false;
		}
	}

	/// <summary>
	/// Any exception counts as offline. Opening the stream is enough, since nothing is read. The
	/// call is synchronous, so Update runs it off the main thread.
	/// </summary>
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
