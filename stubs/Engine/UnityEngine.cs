// Stand-in for the Unity engine, which can't run here. It is not the engine: it gives the game's
// scripts the members they call and runs them as the engine does (components, the frame loop,
// coroutines, PlayerPrefs, WWW, IMGUI records), and Engine is the part that the host drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string objectName = "";

        public virtual string name { get { return objectName; } set { objectName = value; } }

        /// <summary>
        /// Unlike Unity, the copy keeps the original's name without "(Clone)". Only a GameObject
        /// can be passed: for a component the as cast gives null and Clone throws, whereas Unity
        /// clones the component's whole object.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)(Object)(original as GameObject).Clone(null);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private readonly RectTransform rectTransform = new RectTransform();

        public GameObject(string name)
        {
            this.name = name;
            rectTransform.gameObject = this;
            Engine.objects.Add(this);
        }

        public bool active { get; set; } = true;

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public Transform transform { get { return rectTransform; } }

        public void SetActive(bool value)
        {
            active = value;
        }

        public T GetComponent<T>() where T : class
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>() where T : class
        {
            return components.OfType<T>().ToArray();
        }

        /// <summary>
        /// Unity calls Awake and OnEnable during AddComponent when the object is active. This stub
        /// calls neither, so the first call a script gets is Start on the next frame.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            Engine.Serialize(component);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        /// <summary>Finds an active object by name, as the engine does.</summary>
        public static GameObject Find(string name)
        {
            return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }

        internal GameObject Clone(Transform parent)
        {
            GameObject copy = new GameObject(name) { active = active };
            copy.transform.SetParent(parent, false);
            copy.transform.localPosition = parent == null ? transform.position : transform.localPosition;
            copy.transform.localScale = transform.localScale;
            copy.rectTransform.sizeDelta = rectTransform.sizeDelta;
            foreach (Component component in components)
                copy.components.Add(component.CopyTo(copy));
            foreach (Transform child in transform.children)
                child.gameObject.Clone(copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() where T : class
        {
            return gameObject.GetComponent<T>();
        }

        internal Component CopyTo(GameObject owner)
        {
            // MemberwiseClone copies shallowly, so lists and references to other components stay
            // shared with the original. Unity's Instantiate gives the copy its own lists and
            // points references inside the cloned hierarchy at the copies.
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            if (copy is MonoBehaviour behaviour)
                behaviour.started = false;
            return copy;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        /// <summary>Runs the routine to its first yield now; the frame loop resumes it later.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            // Whatever the routine yields is ignored, and it resumes on the next frame. A yielded
            // WaitForSeconds therefore lasts one frame here, unlike in Unity.
            if (routine.MoveNext())
                Engine.coroutines.Add((routine, Engine.frame));
        }

        public static void print(object message)
        {
            Console.WriteLine(message);
        }
    }

    public class Transform : Component
    {
        private Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);

        /// <summary>Setting the parent keeps the world position, as the engine does.</summary>
        public Transform parent { get { return parentTransform; } set { SetParent(value, true); } }

        public Vector3 position
        {
            // Position is only the sum of local positions up the parent chain; the parents'
            // rotation and scale, which Unity applies, are ignored.
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 world = position;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
                position = world;
        }

        public Transform Find(string name)
        {
            // Only direct children are matched, by exact name. Unity's Transform.Find also accepts
            // a path such as "a/b".
            return children.FirstOrDefault(c => c.name == name);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    /// <summary>
    /// The engine's side that the host drives: the scene's objects, one frame at a time, and taps.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(IEnumerator routine, int frame)> coroutines = new List<(IEnumerator, int)>();
        internal static int frame;
        internal static int? levelToLoad;
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static IReadOnlyList<GameObject> Objects { get { return objects; } }

        /// <summary>Starts level's scene afresh, as a new run of the game: no objects, no stored prefs.</summary>
        public static void Reset(int level)
        {
            objects.Clear();
            coroutines.Clear();
            levelToLoad = null;
            Application.loadedLevel = level;
            Application.Requests.Clear();
            PlayerPrefs.DeleteAll();
            Debug.Errors.Clear();
        }

        /// <summary>
        /// One frame: Start of each enabled component not yet started, then Update, then the coroutines
        /// that waited since an earlier frame, then an OnGUI pass; a level asked for loads at its end.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            frame++;
            foreach (MonoBehaviour behaviour in Running())
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            foreach (MonoBehaviour behaviour in Running())
                if (behaviour.started)
                    Call(behaviour, "Update");
            foreach (var coroutine in coroutines.Where(c => c.frame < frame).ToList())
            {
                coroutines.Remove(coroutine);
                if (coroutine.routine.MoveNext())
                    coroutines.Add((coroutine.routine, frame));
            }
            GUI.Drawn.Clear();
            // OnGUI runs once per frame here. Unity calls it at least twice per frame, for layout
            // and for repaint, and again for each input event.
            foreach (MonoBehaviour behaviour in Running())
                if (behaviour.started)
                    Call(behaviour, "OnGUI");
            GUI.tap = null;
            // A requested level only clears the objects and coroutines. No scene objects are
            // created, so the host must build the next scene itself.
            if (levelToLoad != null)
            {
                Application.loadedLevel = levelToLoad.Value;
                levelToLoad = null;
                objects.Clear();
                coroutines.Clear();
            }
        }

        /// <summary>A tap on the screen, in IMGUI's coordinates, for the next OnGUI pass.</summary>
        public static void Tap(float x, float y)
        {
            GUI.tap = new Vector2(x, y);
        }

        private static IEnumerable<MonoBehaviour> Running()
        {
            foreach (GameObject gameObject in objects.ToList())
                foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().ToList())
                    if (behaviour.enabled && gameObject.activeInHierarchy)
                        yield return behaviour;
        }

        private static void Call(MonoBehaviour behaviour, string message)
        {
            Type type = behaviour.GetType();
            if (!methods.TryGetValue((type, message), out MethodInfo method))
                methods[(type, message)] = method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            method?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        /// <summary>
        /// Fills null public fields as the engine's serializer does: a string becomes "", a list or a
        /// [Serializable] class a new empty one; references to engine objects stay null.
        /// </summary>
        internal static void Serialize(object target)
        {
            // Only public fields are filled. Unity's serializer also handles private fields marked
            // [SerializeField], which stay null here.
            foreach (FieldInfo field in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                Type type = field.FieldType;
                if (field.GetValue(target) != null || typeof(Object).IsAssignableFrom(type))
                    continue;
                if (type == typeof(string))
                    field.SetValue(target, "");
                else if ((type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                         || (type.IsDefined(typeof(SerializableAttribute), false) && type.GetConstructor(Type.EmptyTypes) != null))
                {
                    object value = Activator.CreateInstance(type);
                    Serialize(value);
                    field.SetValue(target, value);
                }
            }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Application
    {
        /// <summary>What the engine was asked: "OpenURL url", "Quit" and "LoadLevel n", in order.</summary>
        public static readonly List<string> Requests = new List<string>();

        public static int loadedLevel { get; internal set; }

        public static void OpenURL(string url)
        {
            Request("OpenURL " + url);
        }

        /// <summary>
        /// Quit is only recorded and nothing stops, unlike Unity in a player build.
        /// </summary>
        public static void Quit()
        {
            Request("Quit");
        }

        /// <summary>Takes effect at the end of the frame, as in the engine.</summary>
        public static void LoadLevel(int index)
        {
            Request("LoadLevel " + index);
            Engine.levelToLoad = index;
        }

        private static void Request(string request)
        {
            Requests.Add(request);
            Console.WriteLine("engine: " + request);
        }
    }

    /// <summary>Stored in memory as text: an unset key reads 0, 0 or "".</summary>
    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live in memory for this process only and are wiped by Engine.Reset, unlike Unity,
        /// which keeps them across runs.
        /// </summary>
        private static readonly Dictionary<string, string> values = new Dictionary<string, string>();

        public static void DeleteAll()
        {
            values.Clear();
        }

        public static int GetInt(string key)
        {
            int.TryParse(GetString(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out int value);
            return value;
        }

        public static float GetFloat(string key)
        {
            float.TryParse(GetString(key), NumberStyles.Float, CultureInfo.InvariantCulture, out float value);
            return value;
        }

        public static string GetString(string key)
        {
            return values.TryGetValue(key, out string value) ? value : "";
        }

        public static void SetInt(string key, int value)
        {
            SetString(key, value.ToString(CultureInfo.InvariantCulture));
        }

        public static void SetFloat(string key, float value)
        {
            SetString(key, value.ToString(CultureInfo.InvariantCulture));
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
        }
    }

    public static class Debug
    {
        public static readonly List<string> Errors = new List<string>();

        public static void LogError(object message)
        {
            Errors.Add(message + "");
            Console.Error.WriteLine("error: " + message);
        }
    }

    public static class Mathf
    {
        public static float Sqrt(float f)
        {
            return (float)Math.Sqrt(f);
        }
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }
    }

    public sealed class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }
    }

    /// <summary>A real HTTP POST of the form's fields; it is done by the time a coroutine that yields it resumes.</summary>
    public sealed class WWW
    {
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        public WWW(string url, WWWForm form)
        {
            // The POST completes inside the constructor and can block the caller up to the 10
            // second timeout. Unity's WWW returns at once and downloads in the background.
            try
            {
                using HttpResponseMessage reply = client.PostAsync(url, new FormUrlEncodedContent(form.fields)).GetAwaiter().GetResult();
                text = reply.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                if (!reply.IsSuccessStatusCode)
                    error = (int)reply.StatusCode + " " + reply.ReasonPhrase;
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        public string text { get; } = "";

        public string error { get; }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public bool Contains(Vector2 point)
        {
            return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:0}, {1:0}, {2:0}, {3:0})", x, y, width, height);
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color operator +(Color x, Color y)
        {
            return new Color(x.r + y.r, x.g + y.g, x.b + y.b, x.a + y.a);
        }

        public static Color operator -(Color x, Color y)
        {
            return new Color(x.r - y.r, x.g - y.g, x.b - y.b, x.a - y.a);
        }
    }

    public struct Color32
    {
        public byte r, g, b, a;

        public Color32(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static implicit operator Color(Color32 c)
        {
            return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
        }
    }

    public class Texture2D : Object
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public int width { get; }

        public int height { get; }
    }

    public class Sprite : Object
    {
        /// <summary>
        /// The rect and pivot are ignored; the sprite only takes the texture's name.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { name = texture.name };
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }

    [Serializable]
    public class GUIStyle
    {
        public int fontSize;
        public Vector2 contentOffset;
        public GUIStyleState normal = new GUIStyleState();

        public static GUIStyle none => new GUIStyle();
    }

    [Serializable]
    public class GUIStyleState
    {
        public Color textColor;
    }

    /// <summary>
    /// IMGUI with no renderer: a pass records what it drew, each rect on the screen with its text, and
    /// a Button returns true when the host's tap lies inside it and the group around it.
    /// </summary>
    public static class GUI
    {
        public static readonly List<(string kind, Rect rect, string text)> Drawn = new List<(string, Rect, string)>();
        internal static Vector2? tap;
        private static readonly Stack<Rect> groups = new Stack<Rect>();

        public static Color backgroundColor { get; set; }

        public static void Box(Rect position, string text, GUIStyle style)
        {
            Draw("Box", position, text);
        }

        public static bool Button(Rect position, string text, GUIStyle style)
        {
            Rect onScreen = Draw("Button", position, text);
            if (tap == null || !onScreen.Contains(tap.Value) || (groups.Count > 0 && !groups.Peek().Contains(tap.Value)))
                return false;
            tap = null;
            return true;
        }

        public static bool Button(Rect position, string text)
        {
            return Button(position, text, null);
        }

        public static void BeginGroup(Rect position)
        {
            groups.Push(OnScreen(position));
        }

        public static void EndGroup()
        {
            groups.Pop();
        }

        private static Rect Draw(string kind, Rect position, string text)
        {
            Rect onScreen = OnScreen(position);
            Drawn.Add((kind, onScreen, text));
            return onScreen;
        }

        private static Rect OnScreen(Rect position)
        {
            return groups.Count == 0 ? position : new Rect(groups.Peek().x + position.x, groups.Peek().y + position.y, position.width, position.height);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text;
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public Color color = new Color(1f, 1f, 1f, 1f);
    }
}

namespace UnityEngine.SceneManagement
{
    // The scripts only name this namespace, and a namespace needs a type to exist.
    public static class SceneManager
    {
    }
}
