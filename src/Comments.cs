using UnityEngine;

/// <summary>
/// The comments panel; BlockGUI holds it while a message window needs the screen.
/// </summary>
public class Comments : MonoBehaviour
{
    public bool BlockGUI;
}
