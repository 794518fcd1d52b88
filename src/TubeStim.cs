using UnityEngine;

/// <summary>
/// The game screen, with the game's GUI.
/// </summary>
public class TubeStim : MonoBehaviour
{
    public GuiGra guiGra;
}
