using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One notification of the notification centre: a message built from a template, or a like or a
/// subscription.
/// </summary>
[System.Serializable]
public class Listy
{
    public string Temat;
    public string NameYoutuber;
    public string Uzytkownik;
    public Texture2D Avatar;
    public List<ZmiennaListy> Zmienne;
    public string text;
    public bool Like;
    public bool wiadomosc;
    public int suby;
    public int dzien;
    public int List;
    public int IdTypListu;
}
