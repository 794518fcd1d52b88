using UnityEngine;

/// <summary>
/// The game's GUI: draws the panels of the game screen in each OnGUI pass, and while the message
/// window is on screen hands a tap on its left or right button to its L or P. Nagraj asks for a
/// recording.
/// </summary>
public class GuiGra : MonoBehaviour
{
    public bool Nagraj;
    public BugRaport bugRaport;
    public OknoKomunikatu oknoKomunikatu;

    private void OnGUI()
    {
        bugRaport.SGUI();
        oknoKomunikatu.SGUI();
        if (oknoKomunikatu.Stop)
        {
            GUI.BeginGroup(oknoKomunikatu.GUI_R[5]);
            if (GUI.Button(oknoKomunikatu.GUI_R[3], string.Empty, GUIStyle.none))
                oknoKomunikatu.L = true;
            if (GUI.Button(oknoKomunikatu.GUI_R[4], string.Empty, GUIStyle.none))
                oknoKomunikatu.P = true;
            GUI.EndGroup();
        }
    }
}
