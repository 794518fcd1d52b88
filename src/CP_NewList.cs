/*
 * Reads a language-specific template file into BazaListow, then turns templates or plain events
 * into notification entries and on-screen rows. StartManual parses the file picked by the saved
 * language index and must run before NewsPierwszeWideo, which indexes BazaListow. Both row
 * builders add a Listy to centrumPowiadomien.Wiadomosci, fill the child texts of the template
 * object GO, clone it under Powiadomienia and record the clone in PoleList. Between lines, the
 * parser keeps a half-built template in fields and resets them when the block closes.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// One parsed template: the block name, its single-digit block id, and the data read between its
/// start and end lines.
/// </summary>
[System.Serializable]
public class SzablonListy
{
    public string nameElement;
    public int IdTypListu;
    public SzablonListyLanguages DataList;
}

/// <summary>
/// Filled by StartManual, which sets suby, dzien and List to zero.
/// </summary>
[System.Serializable]
public class SzablonListyLanguages
{
    public string Temat;
    public string Uzytkownik;
    public Texture2D Avatar;
    public List<string> text;
    public bool Like;
    public bool wiadomosc;
    public int suby;
    public int dzien;
    public int List;
}

public class CP_NewList : MonoBehaviour
{
    public LoadGame loadGame;
    public CentrumPowiadomien centrumPowiadomien;
    public Powiadomienia powiadomienia;

    public List<TextAsset> LanguagesFile = new List<TextAsset>();
    private TextAsset FileName;

    public StreamReader file;

    public List<SzablonListy> BazaListow = new List<SzablonListy>();

    /// <summary>
    /// A start line sets start and a matching end line sets end; after parsing, start without end
    /// means the last block was never closed.
    /// </summary>
    public bool start;
    public bool end;

    public bool wiadomosc;
    public bool like;

    public Texture2D avatar;

    public string name;
    public string temat;
    public string uzytkownik;
    public List<string> textList = new List<string>();

    public int id;
    public int idEnd;

    public GameObject GO;
    public Transform Powiadomienia;
    public int idPole;
    /// <summary>
    /// Message body built up by NewsPierwszeWideo and emptied when it finishes.
    /// </summary>
    public string text;

    public int IdList;

    public void StartManual()
    {
        // The saved language index selects the file, so LanguagesFile needs an asset at every
        // index that can be saved.
        FileName = LanguagesFile[PlayerPrefs.GetInt("LanguagesFile_##TT")];

        string line;

        byte[] byteArray = Encoding.UTF8.GetBytes(FileName.text);
        MemoryStream stream = new MemoryStream(byteArray);
        file = new StreamReader(stream);

        while ((line = file.ReadLine()) != null)
        {
            // Empty lines and lines starting with '/' are skipped; each other line is classified
            // by its first character.
            if (line != string.Empty && line[0] != '/')
            {
                // Block start: the digit at index 6 becomes id, so ids are single digits 0–9, and
                // the characters from index 15 up to the first ']' are appended to name.
                if (line[0] == '#' && line[8] == 'S')
                {
                    id = line[6] - '0';

                    for (int i = 15; line[i] != ']'; i++)
                    {
                        if (line[i] != ']')
                        {
                            name += line[i];
                        }
                    }

                    start = true;
                }

                // A '*' or '&' line with 'T' at index 2 sets the message or like flag; any other
                // letter leaves it unchanged.
                if (line[0] == '*' && line[2] == 'T')
                {
                    wiadomosc = true;
                }

                if (line[0] == '&' && line[2] == 'T')
                {
                    like = true;
                }

                if (line[0] == '^')
                {
                    // TrimStart strips every leading character equal to either of the first two,
                    // not just two characters. The rest is the file name compared with each avatar
                    // texture name plus ".png"; the last match wins, and with no match avatar
                    // keeps its previous value. An 'X' at index 2 means no avatar.
                    string nazwaPliku = line.TrimStart(new char[] {line[0], line[1]});
                    if (line[2] != 'X')
                    {
                        for (int i = 0; i < loadGame.AvatarsWiadomosc.Count; i++)
                        {
                            if (loadGame.AvatarsWiadomosc[i].name + ".png" == nazwaPliku)
                            {
                                avatar = loadGame.AvatarsWiadomosc[i];
                            }
                        }
                    }
                    else
                    {
                        avatar = null;
                    }
                }

                // '$', '%' and '_' lines copy from index 2 up to the first ';'. Topic and user
                // text append across repeated lines in one block, while each '_' line adds a new
                // body line.
                if (line[0] == '$')
                {
                    for (int i = 2; line[i] != ';'; i++)
                    {
                        if (line[i] != ';')
                        {
                            temat += line[i];
                        }
                    }
                }

                if (line[0] == '%')
                {
                    for (int i = 2; line[i] != ';'; i++)
                    {
                        if (line[i] != ';')
                        {
                            uzytkownik += line[i];
                        }
                    }
                }

                if (line[0] == '_')
                {
                    textList.Add(string.Empty);
                    for (int i = 2; line[i] != ';'; i++)
                    {
                        if (line[i] != ';')
                        {
                            textList[textList.Count - 1] += line[i];
                        }
                    }
                }

                // Block end: only an end id equal to the open id stores the block. A mismatched
                // end logs an error, and the block keeps collecting lines.
                if (line[0] == '#' && line[8] == 'E')
                {
                    idEnd = line[6] - '0';
                    if (idEnd == id)
                    {
                        end = true;
                        if (end)
                        {
                            SzablonListy _BazaListow = new SzablonListy();
                            SzablonListyLanguages _BazaListowLanguages = new SzablonListyLanguages();
                            _BazaListow.nameElement = name;
                            _BazaListow.IdTypListu = id;
                            _BazaListowLanguages.Temat = temat;
                            _BazaListowLanguages.Uzytkownik = uzytkownik;
                            _BazaListowLanguages.Avatar = avatar;
                            // A copy is stored, so clearing textList below leaves the saved
                            // template intact.
                            _BazaListowLanguages.text = new List<string>(textList);
                            _BazaListowLanguages.Like = like;
                            _BazaListowLanguages.wiadomosc = wiadomosc;
                            _BazaListowLanguages.suby = 0;
                            _BazaListowLanguages.dzien = 0;
                            _BazaListowLanguages.List = 0;
                            _BazaListow.DataList = _BazaListowLanguages;
                            BazaListow.Add(_BazaListow);
                            name = string.Empty;
                            uzytkownik = string.Empty;
                            temat = string.Empty;
                            avatar = null;
                            textList.Clear();
                            wiadomosc = false;
                            like = false;
                            id = 0;
                            idEnd = 0;
                            start = false;
                            end = false;
                        }
                    }
                    else
                    {
                        Debug.LogError("List [" + id + "] nie został zamknięty w pliku zródłowym \"" + FileName.name +
                                       "\"");
                    }
                }
            }
        }

        file.Close();
        // A start with no matching end by the end of the file is reported with the exact end line
        // to add.
        if (start && !end && id >= idEnd)
        {
            Debug.LogError("List [" + id + "] nie został zamknięty w pliku zródłowym \"" + FileName.name +
                           "\"\nWprowadź linijkę: \"#List_" + id + "_End\" do pluku zródłowego.");
        }
    }

    private void Update()
    {
    }

    /// <summary>
    /// Builds a message entry from template IDBazaListow and adds its row; zmienne supplies the
    /// values for placeholder lines.
    /// </summary>
    public void NewsPierwszeWideo(int IDBazaListow, string NameYoutuber, List<ZmiennaListy> zmienne)
    {
        string lineText;

        Listy _listy = new Listy();
        _listy.Temat = BazaListow[IDBazaListow].DataList.Temat;
        _listy.NameYoutuber = NameYoutuber;
        // A null name keeps the template's user; otherwise the given name replaces it. The avatar
        // comes from the template either way.
        if (_listy.NameYoutuber == null)
        {
            _listy.Uzytkownik = BazaListow[IDBazaListow].DataList.Uzytkownik;
            _listy.Avatar = BazaListow[IDBazaListow].DataList.Avatar;
        }
        else
        {
            _listy.Uzytkownik = NameYoutuber;
            _listy.Avatar = BazaListow[IDBazaListow].DataList.Avatar;
        }

        for (int i = 0; i < BazaListow[IDBazaListow].DataList.text.Count; i++)
        {
            // Appending an empty string turns a null line into "", so the empty check covers null
            // too.
            lineText = BazaListow[IDBazaListow].DataList.text[i] + string.Empty;
            if (lineText != string.Empty)
            {
                // A line starting with '#' is a placeholder: the digit after it selects the
                // zmienne entry, so "#2" inserts zmienne[2].Text. Every line ends with a newline,
                // replaced or not.
                if (lineText[0] + string.Empty == "#")
                {
                    lineText = BazaListow[IDBazaListow].DataList.text[i];
                    IdList = lineText[1] - '0';
                    text += zmienne[IdList].Text + "\n";
                }
                else
                {
                    text += BazaListow[IDBazaListow].DataList.text[i] + "\n";
                }
            }
            else
            {
                text += BazaListow[IDBazaListow].DataList.text[i] + "\n";
            }
        }

        _listy.Zmienne = zmienne;

        _listy.text = text;
        _listy.Like = BazaListow[IDBazaListow].DataList.Like;
        _listy.wiadomosc = BazaListow[IDBazaListow].DataList.wiadomosc;
        _listy.suby = BazaListow[IDBazaListow].DataList.suby;
        _listy.dzien = BazaListow[IDBazaListow].DataList.dzien;
        _listy.List = BazaListow[IDBazaListow].DataList.List;
        _listy.IdTypListu = BazaListow[IDBazaListow].IdTypListu;

        centrumPowiadomien.Wiadomosci.Add(_listy);

        // GO's children are filled before cloning, so the clone copies the current texts, and GO
        // keeps them until the next call.
        Transform Avatar_GO = GO.transform.Find("Avatar");
        Transform TextCzynnosc_GO = GO.transform.Find("TextCzynnosc");
        Transform Text1_GO = GO.transform.Find("Text1");
        Transform Text2_GO = Text1_GO.transform.Find("Text2");

        // Templates marked 'X', or whose avatar matched no texture, have none: the row shows no
        // picture.
        Avatar_GO.GetComponent<UnityEngine.UI.Image>().sprite = _listy.Avatar == null ? null :
            Sprite.Create(_listy.Avatar, new Rect(0, 0, _listy.Avatar.width, _listy.Avatar.height), new Vector2(0, 0));

        GO.GetComponent<UnityEngine.UI.Image>().color = new Color32(40, 90, 111, 255);

        // Templates with block id 3 get a different caption string.
        if (_listy.IdTypListu == 3)
        {
            TextCzynnosc_GO.GetComponent<UnityEngine.UI.Text>().text = loadGame.LG_Script.TextString[268];
        }
        else
        {
            TextCzynnosc_GO.GetComponent<UnityEngine.UI.Text>().text = loadGame.LG_Script.TextString[74];
        }

        Text1_GO.GetComponent<UnityEngine.UI.Text>().text = loadGame.LG_Script.TextString[75];

        Text2_GO.GetComponent<UnityEngine.UI.Text>().text = loadGame.LG_Script.TextString[76];

        idPole++;
        GameObject Pole_GO = Instantiate(GO);
        Pole_GO.transform.parent = Powiadomienia.transform;
        Pole_GO.active = true;
        Pole_GO.transform.position = GO.transform.position;
        Pole_GO.transform.localScale = GO.transform.localScale;
        Transform Button_GO = Pole_GO.transform.Find("Button");
        // The button is turned on in the clone because Powiadomienie leaves it off on GO. Its name
        // is the entry's index in Wiadomosci, so the fifth entry gets "4".
        Button_GO.gameObject.SetActive(true);
        Button_GO.name = string.Empty + (centrumPowiadomien.Wiadomosci.Count - 1);

        Pole_GO.transform.position = GO.transform.position;
        // Each row sits idPole × 87 above GO's spot inside Powiadomienia, and the container moves
        // down 87 per row. The third row is placed 261 up, while the container has dropped 261 in
        // total.
        Pole_GO.transform.localPosition = new Vector3(Pole_GO.transform.localPosition.x,
            Pole_GO.transform.localPosition.y + (idPole * 87), Pole_GO.transform.localPosition.z);

        Powiadomienia.localPosition = new Vector3(Powiadomienia.localPosition.x, Powiadomienia.localPosition.y - 87,
            Powiadomienia.localPosition.z);

        centrumPowiadomien.PoleList.Add(Pole_GO);

        // Clearing text here lets the next call start with an empty body.
        text = string.Empty;
    }

    /// <summary>
    /// Adds a plain notification row with no message body or button. like picks one of two caption
    /// and text pairs, and suby is shown after the chosen label.
    /// </summary>
    public void Powiadomienie(string uzytkownik, Texture2D avatar, bool like, int suby)
    {
        Listy _listy = new Listy();
        _listy.Uzytkownik = uzytkownik;
        _listy.Avatar = avatar;
        _listy.Like = like;
        _listy.suby = suby;

        centrumPowiadomien.Wiadomosci.Add(_listy);

        Transform Avatar_GO = GO.transform.Find("Avatar");
        Transform TextCzynnosc_GO = GO.transform.Find("TextCzynnosc");
        Transform Text1_GO = GO.transform.Find("Text1");
        Transform Text2_GO = Text1_GO.transform.Find("Text2");
        // The button is switched off on GO itself, so this row's clone has none.
        Transform Button_GO = GO.transform.Find("Button");
        Button_GO.gameObject.SetActive(false);

        Avatar_GO.GetComponent<UnityEngine.UI.Image>().sprite = Sprite.Create(_listy.Avatar,
            new Rect(0, 0, _listy.Avatar.width, _listy.Avatar.height), new Vector2(0, 0));

        // Grey sets these rows apart from the colour used by NewsPierwszeWideo.
        GO.GetComponent<UnityEngine.UI.Image>().color = new Color32(55, 55, 55, 255);

        if (_listy.Like)
        {
            TextCzynnosc_GO.GetComponent<UnityEngine.UI.Text>().text = loadGame.LG_Script.TextString[72];

            Text1_GO.GetComponent<UnityEngine.UI.Text>().text = loadGame.LG_Script.TextString[66] + " " +
                _listy.Uzytkownik;

            // For suby 150 this gives TextString[67] + "150 " + TextString[69].
            Text2_GO.GetComponent<UnityEngine.UI.Text>().text = loadGame.LG_Script.TextString[67] + _listy.suby +
                " " + loadGame.LG_Script.TextString[69];
        }
        else
        {
            TextCzynnosc_GO.GetComponent<UnityEngine.UI.Text>().text = loadGame.LG_Script.TextString[73];

            Text1_GO.GetComponent<UnityEngine.UI.Text>().text = loadGame.LG_Script.TextString[66] + " " +
                _listy.Uzytkownik;

            Text2_GO.GetComponent<UnityEngine.UI.Text>().text = loadGame.LG_Script.TextString[68] + _listy.suby +
                " " + loadGame.LG_Script.TextString[69];
        }

        idPole++;
        GameObject Pole_GO = Instantiate(GO);
        Pole_GO.transform.parent = Powiadomienia.transform;
        Pole_GO.active = true;
        Pole_GO.transform.position = GO.transform.position;
        Pole_GO.transform.localScale = GO.transform.localScale;
        Pole_GO.transform.localPosition = new Vector3(Pole_GO.transform.localPosition.x,
            Pole_GO.transform.localPosition.y + (idPole * 87), Pole_GO.transform.localPosition.z);

        Powiadomienia.localPosition = new Vector3(Powiadomienia.localPosition.x, Powiadomienia.localPosition.y - 87,
            Powiadomienia.localPosition.z);

        centrumPowiadomien.PoleList.Add(Pole_GO);
    }
}
