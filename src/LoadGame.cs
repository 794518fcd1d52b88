using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds what the game loads for the other scripts: the message avatars and the loaded texts.
/// </summary>
public class LoadGame : MonoBehaviour
{
    public List<Texture2D> AvatarsWiadomosc = new List<Texture2D>();
    public Languages LG_Script;
}
