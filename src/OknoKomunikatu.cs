/*
 * Shows one animated pop-up panel that slides in from its rest position and back out, used for a
 * timed new-game offer, for stepping through a list of update notes, and alongside rewarded video
 * ads. Start converts every layout rect, font size and text offset from an 854x480 reference to
 * the screen size stored in PlayerPrefs, then snapshots the result in GUI_RS. Each Update counts
 * down the ad and offer timers, derives Stop from the panel position, and advances AnimON, AnimOFF
 * and AnimInformacja. Czynnosci then acts on pending P or L presses by matching the current button
 * labels, and SGUI draws whatever state these leave.
 */
using UnityEngine;

using System;
using System.Collections.Generic;
using GoogleMobileAds.Api;

public class OknoKomunikatu : MonoBehaviour
{
	public TubeStim tubeStim;
	public Comments comments;

	/// <summary>
	/// Entered in reference units and overwritten with screen units in Start; index 5 is the group
	/// rect holding boxes 0 to 4, and index 10 is the fade box.
	/// </summary>
	public List<Rect> GUI_R;
	/// <summary>
	/// Snapshot of GUI_R after scaling and offsetting; GUI_RS[0].y is the rest y that Speed slides
	/// away from and returns to.
	/// </summary>
	public List<Rect> GUI_RS;

	public List<GUIStyle> GUI_S;
	/// <summary>
	/// Filled in Start by appending in GUI_S order, so this list and GUI_SA must start empty for
	/// entry i to match style i.
	/// </summary>
	public List<int> GUI_S_Size;
	public List<Vector2> GUI_SA;
	
	/// <summary>
	/// Only entry 6, the fade box color, is animated; its alpha moves between 0 and 0.196.
	/// </summary>
	public List<Color> GUI_C; 
	public Rect wartosc = new Rect();
	public Rect wynik = new Rect();
	public float Pitagoras = 0f;
	public float textScale = 0f;
	
	public string Tytul = string.Empty;
	public string Tresc = string.Empty;
	
	public string Prawy = string.Empty;
	public string Lewy = string.Empty;

	public bool ON = false;
	public bool OFF = false;
	
	/// <summary>
	/// Holds the current y of panel rect 0: it starts at the rest y, falls toward 1 in AnimON and
	/// climbs back in AnimOFF.
	/// </summary>
	public float Speed = 0f;
	public bool P = false;
	public bool L = false;

	//additional
	GameObject LG;
	Languages LG_Script;
	private string KategoiaStart = string.Empty;
	
	/// <summary>
	/// These are 25 and 5 pixels at a 480-pixel reference height; with a stored height of 960 they
	/// become 50 and 10.
	/// </summary>
	public float Liczba_25__H;
	public float Liczba_5___H;
	
	/// <summary>
	/// True while the panel is above its rest y; it keeps the ad and offer from firing over an open
	/// panel.
	/// </summary>
	public bool Stop = false;

	/// <summary>
	/// When true, the panel steps through Informacje, and Czynnosci recognizes only the two step
	/// labels.
	/// </summary>
	public bool InformacjaUpdate = false;
	public List<SzablonInformacje> Informacje;
	public int Etap = 0;
	public bool Dalej = false;
	public float MinimalTime = 0f;
	/// <summary>
	/// Countdowns in seconds, reduced every Update; at or below zero the offer or ad is due.
	/// </summary>
	public float TimeNewGame = 0f;
	public float TimeNewAds = 0f;
	
	//ADS
	private RewardBasedVideoAd RewardBasedVideoAd;
	/// <summary>
	/// Set once a load is requested so Update asks only once; only FinishAds in scene 4 clears it.
	/// </summary>
	public bool RequestRewarded = false;
	
	void Start() 
	{
		RewardBasedVideoAd=RewardBasedVideoAd.Instance;
		
		// Called when the ad is closed.
		RewardBasedVideoAd.OnAdClosed += HandlerOnAdClosed;
		// Called when an ad request failed to load.
		RewardBasedVideoAd.OnAdFailedToLoad += HandlerOnAdFailedToLoad;
		// Called when the ad click caused the user to leave the application.
		RewardBasedVideoAd.OnAdLeavingApplication += HandlerOnAdLeavingApplication;
		// Called when an ad request has successfully loaded.
		RewardBasedVideoAd.OnAdLoaded += HandlerOnAdLoaded;
		// Called when an ad is shown.
		RewardBasedVideoAd.OnAdOpening += HandlerOnAdOpening;
		// Called when the user should be rewarded for watching a video.
		RewardBasedVideoAd.OnAdRewarded += HandlerOnAdRewarded;
		// Called when the ad starts to play.
		RewardBasedVideoAd.OnAdStarted += HandlerOnAdStarted;
		
		//ADS

		LG = GameObject.Find("Languages");
		LG_Script = LG.GetComponent<Languages>();
       
       Liczba_5___H = 5f * PlayerPrefs.GetFloat("Screen.h")/480f;
       Liczba_25__H = 25f * PlayerPrefs.GetFloat("Screen.h")/480f;
	   
	   //zapamietywanie wartosci CZCIONEK
	   for(int i=0; i<GUI_S.Count; i++)
	   {
		  GUI_S_Size.Add(GUI_S[i].fontSize);
	   }
	   
	   //zapamietywanie wartosci Obszavu tekstu wewnatrz kontenera
	   for(int i=0; i<GUI_S.Count; i++)
	   {
		  GUI_SA.Add(GUI_S[i].contentOffset);
	   }
	   
	   //element ponizej nie zmienia wartosci dugosci przekatnej - wynik wysokiej rozdzielczosci
	   Pitagoras = Mathf.Sqrt(PlayerPrefs.GetFloat("Screen.w") * PlayerPrefs.GetFloat("Screen.w") + PlayerPrefs.GetFloat("Screen.h") * PlayerPrefs.GetFloat("Screen.h"));
	   
	   //korekta wartosci dokonywana dla kontenerow - element zmienia wartosci wysokiej rozdzielczosci
	   for(int i=0; i<GUI_R.Count; i++)
	   {
		   // Scaling is two divisions: wynik holds reference size over value, and screen size
		   // divided by that equals value times screen over reference. Example: x 427 on a
		   // 1708-wide screen gives wynik.x 2, then 854. A zero field gives an infinite ratio and
		   // stays 0.
		   wynik.x = 854f/GUI_R[i].x;
		   wynik.y = 480f/GUI_R[i].y;
		   
		   wynik.width = 854f/GUI_R[i].width;
		   wynik.height = 480f/GUI_R[i].height;
		   
		   wartosc.x = PlayerPrefs.GetFloat("Screen.w")/wynik.x;
		   wartosc.y = PlayerPrefs.GetFloat("Screen.h")/wynik.y;
		   
		   wartosc.width = PlayerPrefs.GetFloat("Screen.w")/wynik.width;
		   wartosc.height = PlayerPrefs.GetFloat("Screen.h")/wynik.height;
			
			GUI_R[i] = wartosc;
			
			// From index 5 on, including the group and the fade box, rects are shifted by a stored
			// offset; boxes 0 to 4 are not, as they are drawn relative to the group.
			if(i >= 5)
			{
				GUI_R[i] = new Rect(GUI_R[i].x + PlayerPrefs.GetFloat("przesunPosition.x"), GUI_R[i].y + PlayerPrefs.GetFloat("przesunPosition.y"), GUI_R[i].width, GUI_R[i].height);
			}
	   }
		
		
		//korekta wartosci CZCINOEK - wynik wysokiej rozdzielczosci
		for(int i=0; i<GUI_S.Count; i++)
		{
			// 979.6509 is the diagonal of 854x480, so size 20 on 1708x960 (diagonal about 1959.3)
			// becomes 40; the cast truncates.
			textScale = GUI_S_Size[i] * Pitagoras / 979.6509f;
			
			GUI_S[i].fontSize = (int)textScale;
		}
	   
		//zapamietywanie wartosci startowej GUI_R - startowe wspolrzedne oraz wielkosci kontenerow
		for(int i=0; i<GUI_R.Count; i++)
	   {
		  // Taken after the offset, so rest positions include it.
		  GUI_RS.Add(GUI_R[i]);
	   }
	   
	   //korekta wartosci Obszavu tekstu wewnatrz kontenera - wynik wysokiej rozdzielczosci
	   for(int i=0; i<GUI_S.Count; i++)
	   {
		  Vector2 Value = new Vector2(GUI_SA[i].x * PlayerPrefs.GetFloat("Screen.w")/854f, GUI_SA[i].y * PlayerPrefs.GetFloat("Screen.h")/480f);
		  GUI_S[i].contentOffset = Value;
	   }
	   
	   // The panel starts at rest, so Stop is false on the first Update.
	   Speed = GUI_RS[0].y;
	   
	   //init time new edition
	   TimeNewGame = 600f;
	   
	   // The first frame drops TimeNewAds below 60 and triggers the first load; the first show
	   // comes about a minute in.
	   TimeNewAds = 60f;
	}

//////////////////////////////////////////////////////////////////////////////////////////////////
	
	public void ShowRewardBasedVideo()
	{
		if(RewardBasedVideoAd.IsLoaded())
			RewardBasedVideoAd.Show();
		else
			print("Reward based video ad is not ready yet");
	}
	
	private void LoadRewardBasedAd()
	{
		string adUnitId = "YOUR_REWARDED_AD_UNIT_ID";
		RewardBasedVideoAd.LoadAd(new AdRequest.Builder().Build(), adUnitId);
	}

	/// <summary>
	/// This runs on close, on load failure and on leaving the app. Only in scene 4 is the next ad
	/// pushed 300 seconds out and a fresh load allowed; the watched-ad counter goes up on the reward
	/// alone. In any other scene RequestRewarded stays true, and no new load is requested.
	/// </summary>
	public void FinishAds()
	{
		if(Application.loadedLevel == 4)
		{
			TimeNewAds = 300f;
			
			RequestRewarded = false;
		}
	}
	
	public void HandlerOnAdLoaded(object sender, EventArgs args)
	{
	}
	
	public void HandlerOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		FinishAds();
	}
	
	public void HandlerOnAdOpening(object sender, EventArgs args)
	{
	}
	
	public void HandlerOnAdStarted(object sender, EventArgs args)
	{
	}
	
	public void HandlerOnAdClosed(object sender, EventArgs args)
	{
		FinishAds();
	}
	
	public void HandlerOnAdRewarded(object sender, Reward args)
	{
		// The counter rises by one regardless of the reward amount.
		if(Application.loadedLevel == 4)
			PlayerPrefs.SetInt("StarsAds", PlayerPrefs.GetInt("StarsAds") + 1);
		MonoBehaviour.print("You just got " + args.Amount + " " + args.Type + "!");
	}
	
	public void HandlerOnAdLeavingApplication(object sender, EventArgs args)
	{
		FinishAds();
	}
	
//////////////////////////////////////////////////////////////////////////////////////////////////

	private void Czynnosci()
	{
		// Labels are matched by text; outside info mode both flags are cleared after the checks,
		// so an unmatched press is dropped.
		if(!InformacjaUpdate)
		{
			if (P == true)
			{ 
				if (Prawy == LG_Script.TextString[178])
				{
					ON = false;
					OFF = true;
				}
				else if (Prawy == LG_Script.TextString[166])
				{
					ON = false;
					OFF = true;
				}
				else if (Prawy == "Później" || Prawy == "Later")
				{						
					// Postpones the offer by 1500 seconds before closing.
					TimeNewGame = 1500f;
					ON = false;
					OFF = true;
				}
				
				P = false;
			}
			
			if (L == true)
			{
				if(Lewy == LG_Script.TextString[179])
				{
					Application.Quit();
				}
				else if(Lewy == LG_Script.TextString[167])
				{
					tubeStim.guiGra.Nagraj = true;
					ON = false;
					OFF = true;
				}
				else if (Lewy == "DZIĘKUJĘ")
				{
					ON = false;
					OFF = true;
				}
				else if (Lewy == "Pobierz" || Lewy == "Download")
				{						
					TimeNewGame = 1500f;
					
					//Download
					Application.OpenURL("https://play.google.com/store/apps/details?id=com.FenlaTor.FlatPeter2");
					
					ON = false;
					OFF = true;
				}
				
				L = false;
			}

		}
		else
		{
			if (L == true)
			{
				// These strings, trailing spaces included, must stay identical to the ones
				// AnimInformacja assigns.
				if(Lewy == "DALEJ")
				{
					ON = false;
					OFF = true;
				}
				else if(Lewy == "ROZPOCZNIJ!    ")
				{
					ON = false;
					OFF = true;
				}
				
				L = false;
			}

		}
		
	}
	
	/// <summary>
	/// Order matters: the ad and offer checks use the previous frame's Stop, and Czynnosci runs
	/// last, so a press starts AnimOFF on the next frame.
	/// </summary>
	void Update()
	{
		///////////////////////////////////////////////
		
		if(!RequestRewarded && TimeNewAds < 60f)
		{
			// Loads the next ad once less than a minute remains.
			LoadRewardBasedAd();
			
			RequestRewarded = true;
		}
		
		if(TimeNewAds <= 0f && ON == false && Stop == false && RewardBasedVideoAd.IsLoaded())
		{
			// Exactly zero is skipped; while the timer stays negative, the show is retried each
			// frame the panel is idle.
			if(TimeNewAds < 0f)
				ShowRewardBasedVideo();
		}
		///////////////////////////////////////////////
		///////////////////////////////////////////////
		if(TimeNewGame <= 0f && ON == false && Stop == false)
		{
			// A stored 0 picks the first set of strings, anything else the second.
			if(PlayerPrefs.GetInt("LanguagesFile_##TT") == 0)
			{
				Tytul = "Pobierz nową grę \"Flat Peter! Beta\" ;)";
				
				Tresc = "Już teraz możesz przejść do sklepu Google Play\ni pobrać najnowszą grę, nad którą aktualnie\npracuję.\n\n\"Pomóż chłopcu wzbić się wysoko w powietrze\nspełniając jego odwieczne marzenie! \"\n";
				
				Prawy = "Później";
				Lewy = "Pobierz";
				// Stop stays true while the panel is shown, so this block does not rebuild it;
				// Later and Download reset the timer.
				ON = true;
			}
			else
			{
				Tytul = "Download the new game \"Flat Peter!\" ;)";
				
				Tresc = "Now you can go to Google Play\nand download the latest game, which currently\nwork.\n\n\"Help the boy soar high in the air\nto meet his eternal dream!\"\n";
				
				Prawy = "Later";
				Lewy = "Download";
				ON = true;
			}
		}
		///////////////////////////////////////////////
		///////////////////////////////////////////////
		
		TimeNewAds -= 1f * Time.deltaTime;
		TimeNewGame -= 1f * Time.deltaTime;
		
		if(Speed < GUI_RS[0].y && !Stop)
		{
			Stop = true;
		}
		else if(Speed >= GUI_RS[0].y && Stop)
		{
			Stop = false;
		}
		
		if (ON == true)
		{
			AnimON();
		}
		if (OFF == true)
		{
			AnimOFF();
		}
		
		if(InformacjaUpdate == true)
		{
			AnimInformacja();
		}
		
		Czynnosci();
	}
	
	/// <summary>
	/// 0 fills the text, 1 slides the panel in, 2 waits for the left label and the slide out, 3
	/// advances or finishes.
	/// </summary>
	public int etapIndormacji = 0;
	
	private void AnimInformacja()
	{		
		// Runs before the switch below: MinimalTime is held at 5 while sliding in, then counts
		// down, and at zero the left label is set once if empty. With three entries, Etap 0 and 1
		// get DALEJ and Etap 2 the final label.
		if(etapIndormacji == 1)
		{
			MinimalTime = 5f;
		}
		else if(etapIndormacji == 2)
		{
			MinimalTime -= 1f * Time.deltaTime;
			
			if(MinimalTime <= 0f)
			{
				MinimalTime = 0f;
				
				if(Lewy == string.Empty)
				{
					if(Etap == Informacje.Count - 1)
					{
						Lewy = "ROZPOCZNIJ!    ";
					}
					else
					{
						Lewy = "DALEJ";
					}
					
				}
			}
		}
		
		if(Etap < Informacje.Count)
		{
			comments.BlockGUI = true;
			
			if(etapIndormacji == 0)
			{
				Tytul = Informacje[Etap].Temat;
				Tresc = Informacje[Etap].Line1 + "\n" + Informacje[Etap].Line2 + "\n" + Informacje[Etap].Line3 + "\n" + Informacje[Etap].Line4 + "\n" + Informacje[Etap].Line5 + "\n" + Informacje[Etap].Line6;
				Prawy = string.Empty;
				
				etapIndormacji = 1;
			}
			else if(etapIndormacji == 1)
			{
				ON = true;
				OFF = false;
				
				// Speed at or below 2 means the slide-in has nearly finished.
				if(Speed <= 2f)
				{
					etapIndormacji = 2;
				}
			}
			else if(etapIndormacji == 2)
			{
				// Stop turns false only once AnimOFF has returned the panel to rest after a left
				// press.
				if(Stop == false)
				{
					etapIndormacji = 3;
				}
			}
			else if(etapIndormacji == 3)
			{
				if(Etap == Informacje.Count - 1)
				{
					Tytul = string.Empty;
					Tresc = string.Empty;
					Prawy = string.Empty;
					Lewy = string.Empty;
					
					etapIndormacji = 0;
					
					InformacjaUpdate = false;
					comments.BlockGUI = false;
					
					// Marks the notes as seen under a key built from a stored version id.
					PlayerPrefs.SetInt(PlayerPrefs.GetString("IdWersja") + "_" + "InformacjeUpdate", 1);
				}
				else
				{
					Tytul = string.Empty;
					Tresc = string.Empty;
					Prawy = string.Empty;
					Lewy = string.Empty;
					Etap++;
					etapIndormacji = 0;
				}
			}
			
		}
		else     //ERROR
		{
			// Reached when Informacje is empty or Etap is past its end; the notes are marked seen
			// and the panel closes.
			comments.BlockGUI = false;
			PlayerPrefs.SetInt(PlayerPrefs.GetString("IdWersja") + "_" + "InformacjeUpdate", 1);
			
			ON = false;
			OFF = true;
			InformacjaUpdate = false;
		}
		
		
	}
	
	///GUI
	public void SGUI()
	{
		//FadeON
		GUI.backgroundColor = GUI_C[6];
		
		// GUI calls here are valid only during an OnGUI pass; the fade box is skipped at zero
		// alpha.
		if(GUI_C[6].a > 0f)
		{
		GUI.backgroundColor = GUI_C[6];
		GUI.Box(GUI_R[10], string.Empty, GUI_S[6]);
		}

//Pop-up
		GUI.BeginGroup(GUI_R[5]);

		GUI.backgroundColor = GUI_C[0];
		GUI.Box(GUI_R[0], string.Empty, GUI_S[0]);
		
		GUI.backgroundColor = GUI_C[1];
		GUI.Box(GUI_R[1], string.Empty + Tytul, GUI_S[1]);
		
		GUI.backgroundColor = GUI_C[2];
		GUI.Box(GUI_R[2], string.Empty + Tresc, GUI_S[2]);

		GUI.backgroundColor = GUI_C[3];
		GUI.Box(GUI_R[3], string.Empty + Lewy, GUI_S[3]);
		
		GUI.backgroundColor = GUI_C[4];
		GUI.Box(GUI_R[4], string.Empty + Prawy, GUI_S[4]);

		GUI.EndGroup();
	}
	
	private void AnimON()
	{
		// An exponential ease: at 0.02 s frames, 300 becomes 240 and then 192, and the value is
		// snapped to 1 once it falls under 1.
		if(Speed >= 1f)
		{
			Speed -= Speed * 10f * Time.deltaTime;
		}
		else
		{
			Speed = 1f;
		}
       
		// This reduces to y = Speed.
		GUI_R[0] = new Rect(GUI_RS[0].x, GUI_RS[0].y - (GUI_RS[0].y - Speed), GUI_RS[0].width, GUI_RS[0].height);
		
		// Alpha rises 0.7 per second up to 0.196, about 0.28 s; any overshoot is clamped when the
		// animation finishes.
		if(GUI_C[6].a < 0.196f)
		{
			GUI_C[6] += new Color(0f,0f,0f, 0.7f * Time.deltaTime);
		}
		else
		{
			GUI_S[6].normal.textColor = new Color(GUI_S[6].normal.textColor.r, GUI_S[6].normal.textColor.g, GUI_S[6].normal.textColor.b, 0.196f);
		}
		
		// Text fades in at 4 per second once the panel's y is below the 25-pixel threshold.
		if(Speed < Liczba_25__H)
		{
            GUI_S[1].normal.textColor += new Color(0,0,0,4f * Time.deltaTime);
            GUI_S[2].normal.textColor += new Color(0,0,0,4f * Time.deltaTime);

		    GUI_S[3].normal.textColor += new Color(0,0,0,4f * Time.deltaTime);
            GUI_S[4].normal.textColor += new Color(0,0,0,4f * Time.deltaTime);
		}
       
		// Only style 4 is checked, since all four styles rise together; the snap clamps the
		// overshoot and ends the animation.
		if(GUI_S[4].normal.textColor.a >= 1f && Speed <= 1f)
		{
			GUI_S[1].normal.textColor = new Color(GUI_S[1].normal.textColor.r, GUI_S[1].normal.textColor.g, GUI_S[1].normal.textColor.b, 1f);
            GUI_S[2].normal.textColor = new Color(GUI_S[2].normal.textColor.r, GUI_S[2].normal.textColor.g, GUI_S[2].normal.textColor.b, 1f);

		    GUI_S[3].normal.textColor = new Color(GUI_S[3].normal.textColor.r, GUI_S[3].normal.textColor.g, GUI_S[3].normal.textColor.b, 1f);
            GUI_S[4].normal.textColor = new Color(GUI_S[4].normal.textColor.r, GUI_S[4].normal.textColor.g, GUI_S[4].normal.textColor.b, 1f);
       
            GUI_C[6] = new Color(GUI_C[6].r, GUI_C[6].g, GUI_C[6].b, 0.196f);

            Speed = 1f;
            GUI_R[0] = new Rect(GUI_RS[0].x, 1f, GUI_RS[0].width, GUI_RS[0].height);
            ON = false;
		}
	}
	
	private void AnimOFF()
	{
        // Each frame multiplies Speed by 1 + 15·dt, for example 1.3 at 0.02 s; a Speed of 0 would
        // never grow.
        Speed += Speed * 15f * Time.deltaTime;
        
        GUI_R[0] = new Rect(GUI_RS[0].x, Speed, GUI_RS[0].width, GUI_RS[0].height);

		if(Speed > Liczba_5___H)
		{
            GUI_S[1].normal.textColor -= new Color(0,0,0,4f * Time.deltaTime);
            GUI_S[2].normal.textColor -= new Color(0,0,0,4f * Time.deltaTime);

		    GUI_S[3].normal.textColor -= new Color(0,0,0,4f * Time.deltaTime);
            GUI_S[4].normal.textColor -= new Color(0,0,0,4f * Time.deltaTime);
            
            GUI_C[6] -= new Color(0f,0f,0f, 0.7f * Time.deltaTime);
		}

		// Finishing needs both a full fade and the rest y; an overshooting Speed is snapped back,
		// and presses made during the close are dropped.
		if(GUI_S[4].normal.textColor.a <= 0f)
		{
            if(Speed >= GUI_RS[0].y)
            {
            	GUI_S[1].normal.textColor = new Color(GUI_S[1].normal.textColor.r, GUI_S[1].normal.textColor.g, GUI_S[1].normal.textColor.b, 0f);
                GUI_S[2].normal.textColor = new Color(GUI_S[2].normal.textColor.r, GUI_S[2].normal.textColor.g, GUI_S[2].normal.textColor.b, 0f);

			    GUI_S[3].normal.textColor = new Color(GUI_S[3].normal.textColor.r, GUI_S[3].normal.textColor.g, GUI_S[3].normal.textColor.b, 0f);
                GUI_S[4].normal.textColor = new Color(GUI_S[4].normal.textColor.r, GUI_S[4].normal.textColor.g, GUI_S[4].normal.textColor.b, 0f);
           
                GUI_C[6] = new Color(GUI_C[6].r, GUI_C[6].g, GUI_C[6].b, 0f);
            
                Speed = GUI_RS[0].y;
                GUI_R[0] = new Rect(GUI_RS[0].x, Speed, GUI_RS[0].width, GUI_RS[0].height);
                P = false;
				L = false;
				OFF = false;
            }
		}
	}
	
}

/// <summary>
/// One update-note step; its six lines are joined with newlines into the panel body.
/// </summary>
[Serializable]
public class SzablonInformacje
{
	public string Temat;
	public string Line1;
	public string Line2;
	public string Line3;
	public string Line4;
	public string Line5;
	public string Line6;
}
