using UnityEngine;

/// <summary>
/// The game's GUI: draws the panels of the game screen in each OnGUI pass. Nagraj asks for a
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
    }
}
