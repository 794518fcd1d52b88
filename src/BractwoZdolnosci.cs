/*
 * Plain serializable holder of three strings, a flag and a counter.
 */
using UnityEngine;

[System.Serializable]
public class BractwoZdolnosci
{
    public string Tytul;
    public string CoDodaje;
    public string Opis;
    public bool Zdobyta;
    public int KtoryRaz;
}
