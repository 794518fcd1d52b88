/*
 * Draws a banner showing the saved "Wersja" string with two buttons that slide in and out, and
 * scales the layout from an 854×480 design to the screen size stored in PlayerPrefs. Start
 * converts the serialized rects, font sizes and content offsets once. Update runs the slide timer.
 * SGUI issues immediate-mode GUI calls, so it must be called during a GUI event and relies on
 * Start having run. GUI_S_Size and GUI_SA keep the design-time sizes and offsets of GUI_S by the
 * same index.
 */
using System.Collections.Generic;
using UnityEngine;

public class BugRaport : MonoBehaviour
{
    public List<Rect> GUI_R = new List<Rect>();
    public List<Rect> GUI_RS = new List<Rect>();
    public List<GUIStyle> GUI_S = new List<GUIStyle>();
    public List<int> GUI_S_Size = new List<int>();
    public List<Vector2> GUI_SA = new List<Vector2>();
    public List<Color> GUI_C = new List<Color>();
    public Rect wartosc;
    public Rect wynik;
    public float Pitagoras;
    public float textScale;
    public float przesun;
    public bool On;
    public float TimeOn;
    public float TimeNext;
    private GameObject LG;
    private Languages LG_Script;
    public float Liczba_116_W;
    public int etap;

    private void Start()
    {
        LG = GameObject.Find("Languages");
        LG_Script = LG.GetComponent<Languages>();
        // Fully hidden slide offset is 116 design pixels scaled to screen width, so a 1708-wide
        // screen gives 232; przesun starts there.
        Liczba_116_W = 116f * PlayerPrefs.GetFloat("Screen.w") / 854f;
        przesun = Liczba_116_W;
        for (int index = 0; index < GUI_S.Count; ++index)
            GUI_S_Size.Add(GUI_S[index].fontSize);
        for (int index = 0; index < GUI_S.Count; ++index)
            GUI_SA.Add(GUI_S[index].contentOffset);
        // Screen diagonal; divided by 979.6509, the diagonal of 854×480, it scales fonts, so size
        // 20 on 1708×960 becomes 40.
        Pitagoras = Mathf.Sqrt(PlayerPrefs.GetFloat("Screen.w") * PlayerPrefs.GetFloat("Screen.w") + PlayerPrefs.GetFloat("Screen.h") * PlayerPrefs.GetFloat("Screen.h"));
        for (int index = 0; index < GUI_R.Count; ++index)
        {
            // Dividing the design size by the value, then the screen size by that result, equals
            // value × screen / 854 (or / 480); x = 100 on a 1708-wide screen gives 200.
            wynik.x = 854f / GUI_R[index].x;
            wynik.y = 480f / GUI_R[index].y;
            wynik.width = 854f / GUI_R[index].width;
            wynik.height = 480f / GUI_R[index].height;
            wartosc.x = PlayerPrefs.GetFloat("Screen.w") / wynik.x;
            wartosc.y = PlayerPrefs.GetFloat("Screen.h") / wynik.y;
            wartosc.width = PlayerPrefs.GetFloat("Screen.w") / wynik.width;
            wartosc.height = PlayerPrefs.GetFloat("Screen.h") / wynik.height;
            GUI_R[index] = wartosc;
            // Slots 2 and 3, the banner and its backdrop in SGUI, also get a saved position offset
            // after scaling.
            if (index == 2 || index == 3)
                GUI_R[index] = new Rect(GUI_R[index].x + PlayerPrefs.GetFloat("przesunPosition.x"),
                    GUI_R[index].y + PlayerPrefs.GetFloat("przesunPosition.y"),
                    GUI_R[index].width, GUI_R[index].height);
        }

        for (int index = 0; index < GUI_S.Count; ++index)
        {
            textScale = GUI_S_Size[index] * Pitagoras / 979.6509f;
            GUI_S[index].fontSize = (int)textScale;
        }

        for (int index = 0; index < GUI_R.Count; ++index)
            GUI_RS.Add(GUI_R[index]);
        for (int index = 0; index < GUI_S.Count; ++index)
        {
            GUI_S[index].contentOffset = new Vector2(GUI_SA[index].x * PlayerPrefs.GetFloat("Screen.w") / 854f,
                GUI_SA[index].y * PlayerPrefs.GetFloat("Screen.h") / 480f);
        }
    }

    private void Update()
    {
        if (On)
        {
            // Stage 0 slides in: przesun loses 10× its value per second, an exponential ease that
            // never reaches zero on its own, so it is clamped at 1.
            if (etap == 0)
            {
                przesun -= przesun * 10f * Time.deltaTime;
                if (przesun <= 1f)
                {
                    przesun = 1f;
                    etap = 1;
                }
            }
            else if (etap == 1)
            {
                // Stage 1 keeps the buttons shown for TimeOn seconds, then grows przesun back
                // exponentially until fully hidden and arms a 180-second wait.
                TimeOn -= 1f * Time.deltaTime;
                if (TimeOn <= 0f)
                {
                    TimeOn = 0.0f;
                    przesun += przesun * 10f * Time.deltaTime;
                    if (przesun >= Liczba_116_W)
                    {
                        przesun = Liczba_116_W;
                        TimeNext = 180f;
                        etap = 0;
                        On = false;
                    }
                }
            }
        }
        else
        {
            // While hidden, TimeNext counts down; at zero the banner reopens for 10 seconds.
            TimeNext -= 1f * Time.deltaTime;
            if (TimeNext <= 0f)
            {
                TimeOn = 10f;
                if (!On)
                    On = true;
            }
        }
    }

    public void SGUI()
    {
        GUI.backgroundColor = GUI_C[3];
        GUI.Box(GUI_R[3], string.Empty, GUI_S[3]);
        GUI.Box(GUI_R[2], PlayerPrefs.GetString("Wersja"), GUI_S[2]);
        // Inside the group, rects 0 and 1 are relative to the banner and clipped by it, so
        // subtracting przesun moves them out of view.
        GUI.BeginGroup(GUI_R[2]);
        GUI.backgroundColor = GUI_C[0];
        if (GUI.Button(new Rect(GUI_R[0].x - przesun, GUI_R[0].y, GUI_R[0].width, GUI_R[0].height), LG_Script.TextString[1],
                GUI_S[0]))
        {
            // A click while hidden opens the slide for only 1 second; a click while shown opens
            // the link. All three buttons follow this rule.
            if (!On)
            {
                On = true;
                TimeOn = 1f;
                TimeNext = 180f;
            }
            else
                LINK();
        }

        GUI.backgroundColor = GUI_C[1];
        if (GUI.Button(new Rect(GUI_R[1].x - przesun, GUI_R[1].y, GUI_R[1].width, GUI_R[1].height), string.Empty, GUI_S[1]))
        {
            if (!On)
            {
                On = true;
                TimeOn = 1f;
                TimeNext = 180f;
            }
            else
                LINK();
        }

        GUI.EndGroup();
        // The fully transparent button makes the whole banner area clickable.
        GUI.backgroundColor = new Color(0.0f, 0.0f, 0.0f, 0.0f);
        if (GUI.Button(GUI_R[2], string.Empty))
        {
            if (!On)
            {
                On = true;
                TimeOn = 1f;
                TimeNext = 180f;
            }
            else
                LINK();
        }
    }

    private void LINK()
    {
        // Only language settings 0 and 1 open a page; any other value does nothing.
        if (PlayerPrefs.GetInt("LanguagesFile_##TT") == 0)
            Application.OpenURL("https://studio.example/");
        else if (PlayerPrefs.GetInt("LanguagesFile_##TT") == 1)
            Application.OpenURL("https://studio.example/");
    }
}
