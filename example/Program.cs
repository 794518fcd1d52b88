// The example: does the engine's part for one level of the game and no more. It loads the level's
// scene, runs frames of 1/30 s, passes on clicks and taps, and prints what the screen shows as it
// changes (once a second of game time and after each command) and what the engine is asked.
// Start: dotnet run --project example -- [LEVEL: 2 start screen, 4 game screen] [SERVER URL]
// Commands, one a line on standard input:
//   wait SECONDS | call Component.Method [argument] | set Component.field value | pref key value | tap X Y
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

string server = args.Length > 1 ? args[1] : "http://127.0.0.1:5080";
if (args.Length > 0 && args[0] == "4")
    Scenes.Level4(server);
else
    Scenes.Level2(server);
int level = Application.loadedLevel;
const float frameTime = 1f / 30f;
int frames = 0;
Dictionary<string, string> shown = new Dictionary<string, string>();

Show();

string line;
while (Application.loadedLevel == level && (line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0)
        continue;
    try
    {
        switch (words[0])
        {
            case "wait":
                for (int end = frames + (int)Math.Round(Number(words[1]) / frameTime); frames < end && Application.loadedLevel == level;)
                {
                    Frame();
                    if (frames % 30 == 0 && Application.loadedLevel == level)
                        Show();
                }
                break;
            case "call":
                MethodInfo method = Target(words[1]).GetType().GetMethod(Member(words[1]));
                method.Invoke(Target(words[1]), method.GetParameters().Select(p => Value(words[2], p.ParameterType)).ToArray());
                break;
            case "set":
                FieldInfo field = Target(words[1]).GetType().GetField(Member(words[1]));
                field.SetValue(Target(words[1]), Value(words[2], field.FieldType));
                break;
            case "pref":
                PlayerPrefs.SetString(words[1], words.Length > 2 ? words[2] : "");
                break;
            case "tap":
                Engine.Tap(Number(words[1]), Number(words[2]));
                Frame();
                break;
            default:
                Console.WriteLine("unknown command: " + line);
                break;
        }
    }
    catch (Exception e)
    {
        Console.WriteLine("can't do \"" + line + "\": " + e.Message);
    }
    if (Application.loadedLevel == level)
        Show();
}
if (Application.loadedLevel != level)
    Console.WriteLine("level " + Application.loadedLevel + " loaded; the example stops");

// The first frame comes with the first command that lets time pass, so prefs set before it count at Start.
// Each frame lets a millisecond of real time pass, so that work off the main thread (the connection
// checks) ends within a few frames, as it does in the engine's frames of real time.
void Frame()
{
    Engine.Frame(frameTime);
    Thread.Sleep(1);
    frames++;
    if (frames == 1 && level == 4)
        Notifications();
}

// As the game's caller does once the texts have loaded: the templates, then a message and a like.
static void Notifications()
{
    CP_NewList newList = Scenes.Find<CP_NewList>();
    newList.StartManual();
    newList.NewsPierwszeWideo(0, null, new List<ZmiennaListy> { new ZmiennaListy { Text = "Mój pierwszy vlog" } });
    newList.Powiadomienie("Kasia", newList.loadGame.AvatarsWiadomosc[0], true, 120);
    foreach (Listy message in newList.centrumPowiadomien.Wiadomosci)
        Console.WriteLine("notification from " + message.Uzytkownik + ": " + message.Temat + " | " + (message.text ?? "").Replace("\n", " | "));
}

// Prints each object shown or hidden and where, each text shown and each IMGUI box or button, where they changed.
void Show()
{
    Dictionary<string, string> now = new Dictionary<string, string>();
    void Add(string key, string value)
    {
        string unique = key;
        for (int n = 2; now.ContainsKey(unique); n++)
            unique = key + " #" + n;
        now[unique] = value;
    }
    foreach (GameObject gameObject in Engine.Objects)
    {
        string path = gameObject.name;
        for (Transform parent = gameObject.transform.parent; parent != null; parent = parent.parent)
            path = parent.name + "/" + path;
        Vector3 at = gameObject.transform.localPosition;
        Add(path, gameObject.activeInHierarchy ? string.Format(CultureInfo.InvariantCulture, "shown at ({0:0}, {1:0})", Math.Round(at.x) + 0f, Math.Round(at.y) + 0f) : "hidden");
        if (gameObject.activeInHierarchy && gameObject.GetComponent<Text>() != null)
            Add(path + " text", gameObject.GetComponent<Text>().text);
    }
    foreach ((string kind, Rect rect, string text) in GUI.Drawn)
        Add("GUI " + kind, rect + " " + text);
    foreach (KeyValuePair<string, string> item in now)
        if (!shown.TryGetValue(item.Key, out string before) || before != item.Value)
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "[{0:0.0}s] {1}: {2}", frames * frameTime, item.Key, item.Value.Replace("\n", " | ")));
    foreach (string key in shown.Keys.Except(now.Keys))
        Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "[{0:0.0}s] {1}: gone", frames * frameTime, key));
    shown = now;
}

static float Number(string text)
{
    return float.Parse(text, CultureInfo.InvariantCulture);
}

static object Value(string text, Type type)
{
    return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
}

// The first component of the scene whose type has the name before the dot.
static Component Target(string name)
{
    return Engine.Objects.SelectMany(o => o.GetComponents<Component>()).First(c => c.GetType().Name == name.Split('.')[0]);
}

static string Member(string name)
{
    return name.Split('.')[1];
}
