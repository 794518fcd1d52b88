/*
 * Drives a timed pop-up window that slides up from below, pages sideways through four pages, and
 * slides back down when closed. Update counts TimeNewGame down and, at zero, sets animWindowOn.
 * AnimWindowOn then runs its stages until the window rests at y 0. CloseButton sets animWindowOff,
 * so AnimWindowOff takes over and finally clears both flags. Back, Next and MoveTo set InMenuId
 * and a target X, and Moveing eases toward that target every frame while the window is on.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Alert : MonoBehaviour
{
	public GameObject AdSnake;

	public Text ModeText;

	public List<RectTransform> GUIR;

	public List<RectTransform> GUITra;

	public List<Transform> GUIT;

	public bool animWindowOn;

	public bool animWindowOff;

	public float TransformX;

	public float TransformToX;

	public int InMenuId;

	public float TimeNewGame;

	public int etap_AnimWindowOn;

	private float TransformY;

	private float StaticTransformY;

	private int etap_AnimWindowOff;

	private void Start()
	{
		// Parks GUIR[1] at its hidden height. With GUIR[0] 800 tall, GUIR[2] 100 tall and GUIR[2]
		// at y 50, the result is -400 - (50 + 50) = -500. AnimWindowOff stops at the same height.
		this.GUIR[1].localPosition = new Vector3(this.GUIR[1].localPosition.x, this.GUIR[0].sizeDelta.y / -2f - (this.GUIR[2].sizeDelta.y / 2f + this.GUIR[2].localPosition.y), this.GUIR[1].localPosition.z);
		this.TimeNewGame = 60f;
	}

	private void Update()
	{
		this.TimeNewGame -= 1f * Time.deltaTime;
		if (this.TimeNewGame <= 0f && !this.animWindowOn)
		{
			this.animWindowOn = true;
		}
		if (this.animWindowOn && !this.animWindowOff)
		{
			this.AnimWindowOn();
		}
		if (this.animWindowOn && this.animWindowOff)
		{
			this.AnimWindowOff();
		}
		this.Optimization();
		if (this.animWindowOn)
		{
			this.Moveing();
		}
	}

	private void Optimization()
	{
		if (this.animWindowOn)
		{
			this.GUIR[3].gameObject.SetActive(true);
		}
		else
		{
			this.GUIR[3].gameObject.SetActive(false);
		}
		// GUIT[0] shows only while the window is closed and AdSnake is inactive.
		if (!this.animWindowOn && !this.AdSnake.active)
		{
			this.GUIT[0].gameObject.SetActive(true);
			return;
		}
		this.GUIT[0].gameObject.SetActive(false);
	}

	public void Back()
	{
		// Back and Next are ignored while the window is closing, and they keep InMenuId within 0
		// to 3.
		if (this.InMenuId > 0 && !this.animWindowOff)
		{
			this.InMenuId--;
			this.MoveTo(this.InMenuId);
		}
	}

	public void Next()
	{
		if (this.InMenuId < 3 && !this.animWindowOff)
		{
			this.InMenuId++;
			this.MoveTo(this.InMenuId);
		}
	}

	public void CloseButton()
	{
		this.animWindowOff = true;
	}

	private void AnimWindowOn()
	{
		if (this.etap_AnimWindowOn == 0)
		{
			// Stage 0 runs for a single frame per opening and always starts on page 0 with no
			// sideways offset.
			this.TransformY = this.GUIR[1].localPosition.y;
			this.InMenuId = 0;
			this.MoveTo(this.InMenuId);
			this.TransformToX = 0f;
			this.TransformX = 0f;
			this.etap_AnimWindowOn = 1;
			return;
		}
		if (this.etap_AnimWindowOn == 1)
		{
			// Each frame removes a fixed share of the remaining distance. From -500 with a frame
			// time of 0.02 s, it removes 26.4%, giving -368.
			this.TransformY -= this.TransformY * 13.200001f * Time.deltaTime;
			this.GUIR[1].localPosition = new Vector3(this.GUIR[1].localPosition.x, this.TransformY, this.GUIR[1].localPosition.z);
			// The ease never quite reaches 0, so the window snaps there once it is within 0.1.
			if (this.TransformY > -0.1f)
			{
				this.TransformY = 0f;
				this.GUIR[1].localPosition = new Vector3(this.GUIR[1].localPosition.x, this.TransformY, this.GUIR[1].localPosition.z);
				this.etap_AnimWindowOn = 2;
			}
		}
	}

	private void AnimWindowOff()
	{
		if (this.etap_AnimWindowOff == 0)
		{
			this.TransformY = this.GUIR[1].localPosition.y;
			this.StaticTransformY = this.TransformY;
			this.etap_AnimWindowOff = 1;
			return;
		}
		if (this.etap_AnimWindowOff == 1)
		{
			// Speed grows with the distance already fallen plus 0.5. From 0 with a frame time of
			// 0.02 s, the steps are 0.24 and then about 0.355, so the fall accelerates.
			this.TransformY -= (this.StaticTransformY - this.TransformY + 0.5f) * 24f * Time.deltaTime;
			this.GUIR[1].localPosition = new Vector3(this.GUIR[1].localPosition.x, this.TransformY, this.GUIR[1].localPosition.z);
			if (this.TransformY <= this.GUIR[0].sizeDelta.y / -2f - (this.GUIR[2].sizeDelta.y / 2f + this.GUIR[2].localPosition.y))
			{
				this.etap_AnimWindowOff = 2;
				return;
			}
		}
		else if (this.etap_AnimWindowOff == 2)
		{
			this.GUIR[1].localPosition = new Vector3(this.GUIR[1].localPosition.x, this.GUIR[0].sizeDelta.y / -2f - (this.GUIR[2].sizeDelta.y / 2f + this.GUIR[2].localPosition.y), this.GUIR[1].localPosition.z);
			// The next automatic opening comes 1500 seconds later. Both stage counters are reset
			// so that the next opening starts again at stage 0.
			this.TimeNewGame = 1500f;
			this.etap_AnimWindowOff = 0;
			this.etap_AnimWindowOn = 0;
			this.animWindowOff = false;
			this.animWindowOn = false;
		}
	}

	private void Moveing()
	{
		// The integer addition runs before the concatenation, so InMenuId 2 shows "3/4".
		this.ModeText.text = this.InMenuId + 1 + "/4";
		// On the first page GUITra[1] is moved down to y -500, and on the last page GUITra[2] is.
		if (this.InMenuId == 0)
		{
			this.GUITra[1].localPosition = new Vector3(-50f, -500f, 0f);
			this.GUITra[2].localPosition = new Vector3(50f, -165f, 0f);
		}
		else if (this.InMenuId >= 1 && this.InMenuId <= 2)
		{
			this.GUITra[1].localPosition = new Vector3(-50f, -165f, 0f);
			this.GUITra[2].localPosition = new Vector3(50f, -165f, 0f);
		}
		else if (this.InMenuId == 3)
		{
			this.GUITra[1].localPosition = new Vector3(-50f, -165f, 0f);
			this.GUITra[2].localPosition = new Vector3(50f, -500f, 0f);
		}
		this.TransformX += (this.TransformToX - this.TransformX) * 12f * Time.deltaTime;
		this.GUITra[0].localPosition = new Vector3(this.TransformX * -1f, this.GUITra[0].localPosition.y, this.GUITra[0].localPosition.z);
	}

	public void MoveTo(int IdMenu)
	{
		this.InMenuId = IdMenu;
		// Each page is 230 units wide, so page 3 targets X 690.
		this.TransformToX = this.InMenuId * 230;
	}

	public void OpenURL(string URL)
	{
		Application.OpenURL(URL);
	}
}
