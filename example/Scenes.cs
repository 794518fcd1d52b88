/*
 * Builds the start screen (level 2) and the game screen (level 4) by creating GameObjects through
 * Make, adding the game's components and assigning the fields they read. Each web endpoint is the
 * server argument plus a path. Both level methods begin with Load, which empties the Engine and
 * PlayerPrefs, so every object must be made after it. Each GameObject adds itself to
 * Engine.Objects when constructed, and that is the list Find scans. Nothing runs here:
 * Engine.Frame later calls Start, Update and OnGUI, and by then every reference assigned below is
 * in place.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's levels as the engine would load them (the stand-in has no scene files): the objects
/// and components, wired as the inspector would.
/// </summary>
public static class Scenes
{
    /// <summary>The language files, in the order of "LanguagesFile_##TT": 0 Polish, 1 English.</summary>
    public static List<TextAsset> LanguageFiles()
    {
        // Reads Polski.txt and English.txt from the Languages folder under
        // AppContext.BaseDirectory on every call, so each caller gets its own TextAssets named
        // after their files. A missing file makes File.ReadAllText throw, and the whole scene
        // build fails.
        return new[] { "Polski", "English" }
            .Select(f => new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Languages", f + ".txt"))) { name = f })
            .ToList();
    }

    public static T Find<T>() where T : class
    {
        // Returns the first component assignable to T, scanning objects in creation order and each
        // object's components in the order they were added. Inactive objects and disabled
        // components count too. The result is null when nothing matches, which includes any time
        // after a reset or a level load has emptied the list.
        return Engine.Objects.Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
    }

    /// <summary>The start screen.</summary>
    public static void Level2(string server)
    {
        // Load must come first, because its reset clears the object list; an object made before it
        // would never be found or run.
        Load(2);
        GameObject canvas = Make("Canvas");
        Text skip = Make("Skip", canvas).AddComponent<Text>();
        Text info = Make("Info", canvas).AddComponent<Text>();
        // Access starts inactive. Because activeInHierarchy follows the parent chain, its Stars,
        // SOff and SOn children also get no frame calls until Access is activated.
        GameObject access = Make("Access", canvas, false);
        Languages languages = Languages();
        GeyData geyData = Make("GeyData").AddComponent<GeyData>();
        geyData.URL = server + "/date";
        geyData.S = skip;
        InternetChec internetChec = Make("InternetChec").AddComponent<InternetChec>();
        internetChec.GeyData = geyData;
        internetChec.AccessTransform = (RectTransform)access.transform;
        internetChec.TextStars = Make("Stars", access).AddComponent<Text>();
        internetChec.SOff = (RectTransform)Make("SOff", access).transform;
        internetChec.SOn = (RectTransform)Make("SOn", access).transform;
        GameObject tools = Make("MySql");
        // MySql and the four request components share this one GameObject, so GetComponent from
        // any of them finds the others.
        MySql mySql = tools.AddComponent<MySql>();
        // Characters splits the string into one-character strings, so this list holds "a" through
        // "z", 26 entries.
        mySql.lowerCase = Characters("abcdefghijklmnopqrstuvwxyz");
        mySql.upperCase = Characters("ABCDEFGHIJKLMNOPQRSTUVWXYZ");
        mySql.numbers = Characters("0123456789");
        mySql.languages = languages;
        mySql.T = info;
        mySql.geyData = geyData;
        mySql.keyAppFunction = tools.AddComponent<KeyAppFunction>();
        mySql.keyAppFunction.URL = server + "/keyapp";
        mySql.registerFunction = tools.AddComponent<RegisterFunction>();
        mySql.registerFunction.URL = server + "/register";
        mySql.getDateFunction = tools.AddComponent<GetDateFunction>();
        mySql.getDateFunction.URL = server + "/get";
        mySql.setDateFunction = tools.AddComponent<SetDateFunction>();
        mySql.setDateFunction.URL = server + "/set";
    }

    /// <summary>The game screen.</summary>
    public static void Level4(string server)
    {
        Load(4);
        Languages languages = Languages();
        GameObject canvas = Make("Canvas", size: new Vector2(854f, 480f));
        GameObject popup = Make("Popup", canvas);
        GameObject window = Make("Window", popup, size: new Vector2(600f, 300f));
        GameObject adsUI = Make("AdSnake", canvas, false);
        Alert alert = Make("Alert").AddComponent<Alert>();
        alert.AdSnake = adsUI;
        alert.ModeText = Make("Page", window).AddComponent<Text>();
        // The argument order fixes the indexes: GUIR is 0 canvas, 1 popup, 2 window, 3 Dim, and
        // GUITra is 0 Strip, 1 Back, 2 Next. The tests read GUIR[1] as the popup's slide position.
        alert.GUIR = Rects(canvas, popup, window, Make("Dim", canvas));
        alert.GUITra = Rects(Make("Strip", window), Make("Back", window), Make("Next", window));
        alert.GUIT = new List<Transform> { Make("News", canvas).transform };
        GameObject movie = Make("Movie");
        AdSnake adSnake = movie.AddComponent<AdSnake>();
        adSnake.MobileMoviePlayer = movie.AddComponent<MobileMoviePlayer>();
        adSnake.adsUI = adsUI;
        adSnake.T1 = Make("Install", adsUI).AddComponent<Text>();
        adSnake.T1.text = "Zainstaluj";
        adSnake.T2 = Make("Title", adsUI).AddComponent<Text>();
        adSnake.T2.text = "Moja druga gra";
        InternetGamePlay internetGamePlay = Make("InternetGamePlay").AddComponent<InternetGamePlay>();
        internetGamePlay.AccessTransform = (RectTransform)Make("Block", canvas, false).transform;
        internetGamePlay.GUIOFF = Make("GUI", canvas).transform;
        internetGamePlay.alert = alert;

        // TubeStim and GuiGra share one object, which is why okno.tubeStim can be fetched with
        // GetComponent from it below.
        GameObject game = Make("TubeStim");
        GuiGra guiGra = game.AddComponent<GuiGra>();
        game.AddComponent<TubeStim>().guiGra = guiGra;
        OknoKomunikatu okno = Make("OknoKomunikatu").AddComponent<OknoKomunikatu>();
        okno.tubeStim = game.GetComponent<TubeStim>();
        okno.comments = Make("Comments").AddComponent<Comments>();
        // Eleven rects in 854 by 480 reference coordinates, the canvas size set above. Entries 6
        // to 9 are empty, and entry 10 covers the whole reference screen. After the first frame
        // the tests expect entry 5 to be rescaled to the stored screen, e.g. x 127 becomes 127 *
        // 1280 / 854 ≈ 190.4.
        okno.GUI_R = new List<Rect>
        {
            new Rect(0f, 400f, 600f, 360f), new Rect(20f, 20f, 560f, 40f), new Rect(20f, 70f, 560f, 220f),
            new Rect(20f, 300f, 270f, 50f), new Rect(310f, 300f, 270f, 50f), new Rect(127f, 60f, 600f, 400f),
            new Rect(), new Rect(), new Rect(), new Rect(), new Rect(0f, 0f, 854f, 480f),
        };
        okno.GUI_S = Styles(14, 24, 16, 18, 18, 14, 14);
        // Styles gives every style opaque white text; this loop sets alpha 0 on styles 1 to 4,
        // leaving 0, 5 and 6 opaque.
        for (int i = 1; i <= 4; i++)
            okno.GUI_S[i].normal.textColor = new Color(1f, 1f, 1f, 0f);
        okno.GUI_C = new List<Color>
        {
            new Color(0.15f, 0.15f, 0.2f, 1f), new Color(0f, 0f, 0f, 0f), new Color(0f, 0f, 0f, 0f), new Color(0.2f, 0.6f, 0.2f, 1f),
            new Color(0.6f, 0.2f, 0.2f, 1f), new Color(1f, 1f, 1f, 1f), new Color(0f, 0f, 0f, 0f),
        };
        // The tests expect these two titles in this order when the update notes are shown, so
        // reordering them changes which note comes first.
        okno.Informacje = new List<SzablonInformacje>
        {
            new SzablonInformacje { Temat = "Nowa wersja", Line1 = "Dodaliśmy centrum powiadomień.", Line2 = "", Line3 = "", Line4 = "", Line5 = "", Line6 = "" },
            new SzablonInformacje { Temat = "Zgłaszanie błędów", Line1 = "Błąd zgłosisz przyciskiem w rogu ekranu.", Line2 = "", Line3 = "", Line4 = "", Line5 = "", Line6 = "" },
        };
        BugRaport bugRaport = Make("BugRaport").AddComponent<BugRaport>();
        // Read by index. The tests expect entry 2's y of 400 to become 400 * 720 / 480 = 600.
        bugRaport.GUI_R = new List<Rect> { new Rect(10f, 10f, 100f, 40f), new Rect(115f, 10f, 40f, 40f), new Rect(0f, 400f, 160f, 60f), new Rect(0f, 400f, 160f, 60f) };
        bugRaport.GUI_S = Styles(14, 14, 12, 12);
        bugRaport.GUI_C = new List<Color> { new Color(0.9f, 0.3f, 0.3f, 1f), new Color(0.9f, 0.9f, 0.9f, 1f), new Color(0.2f, 0.2f, 0.2f, 1f), new Color(0f, 0f, 0f, 0.5f) };
        guiGra.bugRaport = bugRaport;
        guiGra.oknoKomunikatu = okno;

        GameObject list = Make("Powiadomienia", canvas);
        // Row starts inactive, so it and its children get no frame calls. It is handed to
        // CP_NewList as GO, and the list object's transform is handed over as Powiadomienia.
        GameObject row = Make("Row", list, false);
        row.AddComponent<Image>();
        Make("Avatar", row).AddComponent<Image>();
        Make("TextCzynnosc", row).AddComponent<Text>();
        GameObject text1 = Make("Text1", row);
        text1.AddComponent<Text>();
        Make("Text2", text1).AddComponent<Text>();
        Make("Button", row);
        LoadGame loadGame = Make("LoadGame").AddComponent<LoadGame>();
        loadGame.AvatarsWiadomosc = new List<Texture2D> { new Texture2D(64, 64) { name = "Widz" }, new Texture2D(64, 64) { name = "Studio" } };
        loadGame.LG_Script = languages;
        CP_NewList newList = Make("CP_NewList").AddComponent<CP_NewList>();
        newList.loadGame = loadGame;
        newList.centrumPowiadomien = list.AddComponent<CentrumPowiadomien>();
        newList.powiadomienia = list.AddComponent<Powiadomienia>();
        // LanguageFiles reads the files again here, so these TextAssets are separate objects from
        // those held by the Languages component.
        newList.LanguagesFile = LanguageFiles();
        newList.GO = row;
        newList.Powiadomienia = list.transform;
    }

    /// <summary>A new run of the game at level: the screen size that the first scene stores, other than the reference.</summary>
    private static void Load(int level)
    {
        // Reset empties objects, coroutines, Application.Requests, Debug.Errors and PlayerPrefs,
        // and sets loadedLevel. The size must be stored after it, since DeleteAll would erase it;
        // the values are kept as the text "1280" and "720".
        Engine.Reset(level);
        RewardBasedVideoAd.Reset();
        PlayerPrefs.SetFloat("Screen.w", 1280f);
        PlayerPrefs.SetFloat("Screen.h", 720f);
    }

    private static GameObject Make(string name, GameObject parent = null, bool active = true, Vector2 size = default)
    {
        // With parent null, SetParent leaves the object at the root, and passing false keeps its
        // local position at zero. The cast below cannot fail, because every GameObject's transform
        // is a RectTransform.
        GameObject gameObject = new GameObject(name) { active = active };
        gameObject.transform.SetParent(parent?.transform, false);
        ((RectTransform)gameObject.transform).sizeDelta = size;
        return gameObject;
    }

    private static Languages Languages()
    {
        Languages languages = Make("Languages").AddComponent<Languages>();
        languages.IDLoad = "@";
        languages.LanguagesFile = LanguageFiles();
        return languages;
    }

    private static List<RectTransform> Rects(params GameObject[] objects)
    {
        // Keeps argument order, which is the order the receiving component indexes.
        return objects.Select(o => (RectTransform)o.transform).ToList();
    }

    private static List<GUIStyle> Styles(params int[] fontSizes)
    {
        return fontSizes.Select(size => new GUIStyle { fontSize = size, normal = { textColor = new Color(1f, 1f, 1f, 1f) } }).ToList();
    }

    private static List<string> Characters(string characters)
    {
        return characters.Select(c => c.ToString()).ToList();
    }
}
