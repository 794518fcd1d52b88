/*
 * Serializable holder of a list of names and a list of textures.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class PotionII
{
    public List<string> name = new List<string>();
    public List<Texture2D> texture = new List<Texture2D>();
}
