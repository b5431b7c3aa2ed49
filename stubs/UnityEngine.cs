// Stand-in for the Unity engine, which can't run on these machines: only the members that src/ and
// its start call, and a player loop that runs one frame for each line of input and prints what the
// player would see.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awake, started;

        public void StartCoroutine(string methodName)
        {
            PlayerLoop.Step((IEnumerator)GetType().GetMethod(methodName, PlayerLoop.Any).Invoke(this, null));
        }
    }

    public class GameObject : Object
    {
        /// <summary>
        /// Any string is accepted as a tag in this stub, unlike Unity, which throws when a tag not
        /// defined in the tag manager is set.
        /// </summary>
        public string tag;
        public Transform transform;
        internal readonly List<Component> components = new List<Component>();
        private bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            PlayerLoop.objects.Add(this);
        }

        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            PlayerLoop.Print(name + (value ? " shown" : " hidden"));
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this, name = name };
            components.Add(component);
            if (component is Transform t) transform = t;
            return component;
        }

        public void SendMessage(string methodName, object value)
        {
            if (!Call(methodName, value)) PlayerLoop.Print("SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>Calls the method of that name on each component that has it; false when none has.</summary>
        internal bool Call(string methodName, object value)
        {
            bool received = false;
            foreach (Component component in components.ToList())
            {
                MethodInfo method = component.GetType().GetMethod(methodName, PlayerLoop.Any);
                if (method == null) continue;
                ParameterInfo[] parameters = method.GetParameters();
                object argument = value is IConvertible && parameters.Length == 1 ? Convert.ChangeType(value, parameters[0].ParameterType) : value;
                method.Invoke(component, parameters.Length == 0 ? null : new[] { argument });
                received = true;
            }
            return received;
        }
    }

    public class Transform : Component
    {
        /// <summary>
        /// Position here is world space and does not move when the parent moves, unlike Unity,
        /// where a child follows its parent's transform.
        /// </summary>
        public Vector3 position;
        public Vector3 localEulerAngles;
        public Transform parent;

        public Vector3 forward
        {
            get
            {
                // Only the y angle counts in this stub, so pitch and roll never tilt forward,
                // unlike Unity, which uses the full rotation.
                float heading = localEulerAngles.y * Mathf.Deg2Rad;
                return new Vector3(MathF.Sin(heading), 0, MathF.Cos(heading));
            }
        }
    }

    public class RectTransform : Transform { }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp(t, 0, 1);

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00}, {2:0.00})", x, y, z);
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public class Sprite : Object { }

    public static class Mathf
    {
        public const float Deg2Rad = MathF.PI / 180, Rad2Deg = 180 / MathF.PI;
        public static float Abs(float f) => Math.Abs(f);
        public static float Min(float a, float b) => Math.Min(a, b);
        public static float Atan2(float y, float x) => MathF.Atan2(y, x);
        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
        public static int Clamp(int value, int min, int max) => Math.Clamp(value, min, max);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp(t, 0, 1);
        public static float MoveTowards(float current, float target, float maxDelta) =>
            Math.Abs(target - current) <= maxDelta ? target : current + Math.Sign(target - current) * maxDelta;
    }

    public static class Random
    {
        internal static System.Random generator;
        public static int Range(int minInclusive, int maxExclusive) => generator.Next(minInclusive, maxExclusive);
    }

    /// <summary>Game time moves a fixed 1/60 s a frame, so every run repeats exactly.</summary>
    public static class Time
    {
        public static float deltaTime => 1f / 60;
        public static float time => PlayerLoop.frame / 60f;
    }

    public static class Debug
    {
        public static void Log(object message) => PlayerLoop.Print("log " + message);
    }

    public static class Application
    {
        public static void Quit()
        {
            PlayerLoop.quit = true;
            PlayerLoop.Print("quit");
        }
    }

    public enum KeyCode { LeftArrow, RightArrow, UpArrow, DownArrow, Escape, Mouse0 }

    public static class Input
    {
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), wasHeld = new HashSet<KeyCode>();
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !wasHeld.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !held.Contains(key) && wasHeld.Contains(key);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
    }

    /// <summary>Kept in PlayerPrefs.txt in the working folder, one key=value a line.</summary>
    public static class PlayerPrefs
    {
        private const string File = "PlayerPrefs.txt";
        internal static Dictionary<string, string> prefs;

        private static Dictionary<string, string> Prefs => prefs ??= System.IO.File.Exists(File)
            ? System.IO.File.ReadAllLines(File).Select(line => line.Split('=', 2)).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        /// <summary>
        /// A missing key throws KeyNotFoundException in this stub, unlike Unity, which returns 0.
        /// </summary>
        public static int GetInt(string key) => int.Parse(Prefs[key], CultureInfo.InvariantCulture);
        public static float GetFloat(string key) => float.Parse(Prefs[key], CultureInfo.InvariantCulture);
        public static void SetInt(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => Set(key, value.ToString(CultureInfo.InvariantCulture));

        private static void Set(string key, string value)
        {
            Prefs[key] = value;
            // The whole file is rewritten on every set here, whereas Unity writes its preferences
            // on Save or when the application quits.
            System.IO.File.WriteAllLines(File, Prefs.Select(p => p.Key + "=" + p.Value));
        }
    }

    public class Animator : Behaviour
    {
        /// <summary>
        /// This only prints the trigger. There is no animation state machine, so nothing plays as
        /// it would in a Unity Animator.
        /// </summary>
        public void SetTrigger(string name) => PlayerLoop.Print(gameObject.name + " trigger " + name);
    }

    /// <summary>A blank placeholder: a name and a length in seconds.</summary>
    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        private float end;

        public bool isPlaying => Time.time < end;

        public void Play()
        {
            end = Time.time + clip.length;
            PlayerLoop.Print(gameObject.name + " plays " + clip.name);
        }

        public void Pause() => end = 0;
    }

    /// <summary>A box of the given size around the object's position, not turned with it.</summary>
    public class Collider : Component
    {
        public bool isTrigger;
        public Vector3 size = new Vector3(1, 1, 1);

        internal bool Overlaps(Collider other)
        {
            Vector3 d = transform.position - other.transform.position, s = size + other.size;
            return Math.Abs(d.x) * 2 < s.x && Math.Abs(d.y) * 2 < s.y && Math.Abs(d.z) * 2 < s.z;
        }
    }

    public class Collision { }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>
    /// Each frame: input, collisions, Awake, Start, button clicks, Update, coroutines, then a scene load
    /// asked for during the frame.
    /// </summary>
    public static class PlayerLoop
    {
        internal const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<(IEnumerator routine, float wake)> coroutines = new List<(IEnumerator, float)>();
        private static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        internal static int frame;
        internal static bool quit;

        /// <summary>Loads the first scene, runs a frame a line until input ends or the game quits, then prints the scene.</summary>
        public static void Run(string firstScene, TextReader input)
        {
            frame = 0;
            quit = false;
            Input.held.Clear();
            PlayerPrefs.prefs = null;
            // The seed is always 1 here, so every run draws the same numbers, unlike Unity, which
            // seeds its generator randomly at startup.
            Random.generator = new System.Random(1);
            Load(firstScene);
            string line;
            while (!quit && (line = input.ReadLine()) != null) Frame(line);
            foreach (GameObject o in objects)
            {
                UI.Text text = o.GetComponent<UI.Text>();
                UI.Image image = o.GetComponent<UI.Image>();
                Print(o.name + (o.activeInHierarchy ? ": shown" : ": hidden") + " at " + o.transform.position + " turned " + o.transform.localEulerAngles
                    + (text != null ? " text \"" + text.text + "\"" : "")
                    + (image != null ? " image " + image.sprite?.name + " alpha " + image.color.a.ToString("0.00", CultureInfo.InvariantCulture) : ""));
            }
        }

        internal static void Print(string text) => Console.WriteLine(Time.time.ToString("0.000", CultureInfo.InvariantCulture) + " " + text);

        private static void Frame(string line)
        {
            frame++;
            Input.wasHeld = new HashSet<KeyCode>(Input.held);
            Input.held.Clear();
            List<string> clicks = new List<string>();
            string pose = null;
            foreach (string token in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            {
                if (token.StartsWith("click:")) clicks.Add(token.Substring(6));
                else if (token.StartsWith("pose:")) pose = token.Substring(5);
                else if (Enum.TryParse(token, out KeyCode key)) Input.held.Add(key);
            }
            PoseNet.See(pose);

            List<Collider> colliders = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider>()).ToList();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    // Any two overlapping boxes get the enter messages without a Rigidbody, and
                    // nothing stops them passing through each other. Unity physics needs a
                    // Rigidbody on one side and keeps solid colliders apart.
                    if (!a.Overlaps(b)) touching.Remove((a, b));
                    else if (!touching.Add((a, b))) continue;
                    else if (a.isTrigger || b.isTrigger)
                    {
                        a.gameObject.Call("OnTriggerEnter", b);
                        b.gameObject.Call("OnTriggerEnter", a);
                    }
                    else
                    {
                        a.gameObject.Call("OnCollisionEnter", new Collision());
                        b.gameObject.Call("OnCollisionEnter", new Collision());
                    }
                }

            List<MonoBehaviour> behaviours = objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            // For objects made during a frame, Awake runs only in the next frame here, unlike
            // Unity, which calls it as soon as an active object's component is added.
            foreach (MonoBehaviour b in behaviours.Where(b => b.gameObject.activeInHierarchy && !b.awake))
            {
                b.awake = true;
                b.GetType().GetMethod("Awake", Any)?.Invoke(b, null);
            }
            foreach (MonoBehaviour b in behaviours.Where(b => b.gameObject.activeInHierarchy && !b.started))
            {
                b.started = true;
                b.GetType().GetMethod("Start", Any)?.Invoke(b, null);
            }
            foreach (string name in clicks)
                objects.Find(o => o.name == name && o.activeInHierarchy)?.GetComponent<UI.Button>()?.onClick?.Invoke();
            foreach (MonoBehaviour b in behaviours.Where(b => b.gameObject.activeInHierarchy && b.started))
                b.GetType().GetMethod("Update", Any)?.Invoke(b, null);
            foreach (var c in coroutines.ToList().Where(c => Time.time >= c.wake - 0.0001f))
            {
                coroutines.Remove(c);
                Step(c.routine);
            }
            if (SceneManagement.SceneManager.pending != null) Load(SceneManagement.SceneManager.pending);
        }

        /// <summary>Runs a coroutine to its next yield: WaitForSeconds in game time, anything else for the next frame.</summary>
        internal static void Step(IEnumerator routine)
        {
            if (routine.MoveNext())
                coroutines.Add((routine, Time.time + (routine.Current is WaitForSeconds w ? w.seconds : Time.deltaTime)));
        }

        private static void Load(string scene)
        {
            SceneManagement.SceneManager.pending = null;
            objects.Clear();
            coroutines.Clear();
            touching.Clear();
            Print("scene " + scene);
            SceneManagement.SceneManager.builders[scene]();
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        private string value = "";

        public string text
        {
            get => value;
            set
            {
                if (value == this.value) return;
                this.value = value;
                PlayerLoop.Print(gameObject.name + " text \"" + value + "\"");
            }
        }
    }

    public class Image : Component
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Button : Component
    {
        /// <summary>
        /// This is a plain Action that takes listeners with +=, whereas Unity's Button.onClick is a
        /// UnityEvent that takes them through AddListener.
        /// </summary>
        public Action onClick;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>What makes each scene's objects, in place of the editor's scene files.</summary>
        public static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static string pending;

        public static void LoadScene(string sceneName) => pending = sceneName;
        public static void LoadSceneAsync(string sceneName) => pending = sceneName;
    }
}

namespace UnityEngine.Networking { }
