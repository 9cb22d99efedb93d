// Stand-in for the Unity engine (its version-4 API), which is not on these machines: only the
// members that the scripts in src/ and the example call, done plainly. Nothing renders. Host is
// the engine's own side, for the example and the tests: it registers the scenes and runs frames.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        // A destroyed object counts as null, as in Unity.
        public static implicit operator bool(Object o) => Alive(o);
        public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();

        // Takes effect at the end of the frame.
        public static void Destroy(Object o) => Host.destroying.Add((GameObject)o);
        /// <summary>
        /// A component passed here throws an InvalidCastException in this stub; Unity accepts one
        /// and keeps its whole object.
        /// </summary>
        public static void DontDestroyOnLoad(Object o) => ((GameObject)o).kept = true;
        public static Object Instantiate(Object o) => Host.Copy((GameObject)o);
        public static T[] FindObjectsOfType<T>() => Host.objects.SelectMany(o => o.components.OfType<T>()).ToArray();
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform = new Transform();
        internal bool kept;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            Add(transform);
            Host.objects.Add(this);
        }

        public GameObject gameObject => this;
        public T AddComponent<T>() where T : Component, new() => (T)Add(new T());

        // Awake and OnEnable run as the component is added.
        internal Component Add(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour b)
            {
                Host.behaviours.Add(b);
                b.Call("Awake");
                b.Call("OnEnable");
            }
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T[] GetComponentsInChildren<T>() =>
            GetComponents<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        /// <summary>
        /// The name is matched whole here; Unity reads a name containing a slash as a path through
        /// the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => Host.objects.FirstOrDefault(o => o.name == name);
        /// <summary>
        /// A tag that matches nothing, even one never defined, gives null in this stub, unlike
        /// Unity, which throws for an undefined tag.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Host.objects.FirstOrDefault(o => o.tag == tag);

        /// <summary>
        /// A message no behaviour takes is dropped silently here, and a method is called only when
        /// its parameter count matches; Unity by default logs an error when there is no receiver.
        /// </summary>
        public void SendMessage(string method, object value)
        {
            foreach (MonoBehaviour b in GetComponents<MonoBehaviour>()) b.Call(method, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        // The scripts' methods are private, so they are called by name.
        internal void Call(string method, params object[] values)
        {
            MethodInfo m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m != null && m.GetParameters().Length == values.Length)
                m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, values, null);
        }
    }

    public class Transform : Component
    {
        Transform up;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition, localEulerAngles, localScale = new Vector3(1, 1, 1);

        public Vector3 position
        {
            // Only the parents' positions add up here; their rotation and scale are ignored, while
            // Unity applies them.
            get => up ? up.position + localPosition : localPosition;
            set => localPosition = up ? value - up.position : value;
        }

        // A new parent keeps the world position.
        public Transform parent
        {
            get => up;
            set
            {
                Vector3 at = position;
                up?.children.Remove(this);
                up = value;
                up?.children.Add(this);
                position = at;
            }
        }

        public int childCount => children.Count;
        public Transform GetChild(int i) => children[i];
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float k) => new Vector3(a.x * k, a.y * k, a.z * k);
        public static Vector3 operator /(Vector3 a, float k) => new Vector3(a.x / k, a.y / k, a.z / k);
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1);
        public static Color operator +(Color p, Color q) => new Color(p.r + q.r, p.g + q.g, p.b + q.b, p.a + q.a);
        public static Color operator -(Color p, Color q) => new Color(p.r - q.r, p.g - q.g, p.b - q.b, p.a - q.a);
        public static Color operator *(Color p, float k) => new Color(p.r * k, p.g * k, p.b * k, p.a * k);
    }

    public static class Mathf
    {
        public const float PI = MathF.PI;
        public static float Max(float a, float b) => Math.Max(a, b);
        public static int Max(int a, int b) => Math.Max(a, b);
        public static int Min(int a, int b) => Math.Min(a, b);
        public static float Sin(float f) => MathF.Sin(f);
        public static float Cos(float f) => MathF.Cos(f);
    }

    public static class Time
    {
        public static float time { get; internal set; }
        /// <summary>
        /// Every frame lasts exactly a sixtieth of a second in this stub; Unity measures the real
        /// time since the last frame.
        /// </summary>
        public static float deltaTime => 1f / 60;
    }

    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

    public static class Application
    {
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static int targetFrameRate;
        public static int loadedLevel { get; internal set; }
        public static string openedURL { get; private set; }

        public static void OpenURL(string url)
        {
            openedURL = url;
            Console.WriteLine("open " + url);
        }

        // Takes effect at the end of the frame.
        public static void LoadLevel(int level) => Host.loading = level;
    }

    public enum TouchPhase { Began, Ended }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    // A desktop: the mouse, set by the host; no touches.
    public static class Input
    {
        internal static bool[] now = new bool[2], before = new bool[2];
        public static Vector3 mousePosition { get; internal set; }
        public static int touchCount => 0;
        public static bool GetMouseButton(int b) => now[b];
        public static bool GetMouseButtonDown(int b) => now[b] && !before[b];
        public static bool GetMouseButtonUp(int b) => !now[b] && before[b];
        public static Touch GetTouch(int i) => throw new ArgumentOutOfRangeException(nameof(i), "no touches on a desktop");
    }

    public class Camera : Behaviour
    {
        public float aspect, orthographicSize;
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        // A screen point is an offset from the camera's centre, in world units.
        public Ray ScreenPointToRay(Vector3 point) => new Ray { origin = transform.position + new Vector3(point.x, point.y) };
    }

    public struct Ray
    {
        public Vector3 origin;
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public class Collider : Behaviour { }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public class Collision2D
    {
        public Collider2D collider;
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            // Only whether the ray's origin lies inside a box's x and y extent is tested, ignoring
            // direction and z; Unity casts along the ray.
            hit = new RaycastHit { collider = Host.Live<BoxCollider>().FirstOrDefault(c => Host.Holds(c, c.size, ray.origin, 0)) };
            return hit.collider;
        }
    }

    public static class Physics2D
    {
        public static Collider2D OverlapPoint(Vector2 point) =>
            Host.Live<BoxCollider2D>().FirstOrDefault(c => Host.Holds(c, c.size, point, 0));
    }

    public class Sprite : Object
    {
        public Bounds bounds;
    }

    public struct Bounds
    {
        public Vector3 size;
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class AudioClip : Object
    {
        public float length = float.PositiveInfinity;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        float started = float.NaN;
        /// <summary>
        /// With no clip this throws here; Unity returns false.
        /// </summary>
        public bool isPlaying => Time.time - started < clip.length;
        public void Play() => started = Time.time;
    }

    public static class AudioListener
    {
        public static bool pause;
    }

    public static class PlayerPrefs
    {
        internal static Dictionary<string, int> values = new Dictionary<string, int>();
        internal static string file;

        public static int GetInt(string key, int defaultValue) => values.TryGetValue(key, out int v) ? v : defaultValue;

        /// <summary>
        /// Each SetInt rewrites the whole file here; Unity keeps changes in memory until Save is
        /// called or the application quits.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            values[key] = value;
            if (file != null) File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class WWW
    {
        public static string EscapeURL(string s) => s == null ? null : Uri.EscapeDataString(s);
    }

    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<GameObject> destroying = new List<GameObject>();
        internal static int? loading;
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        public static void Register(int level, Action build) => scenes[level] = build;

        public static void SetMouse(bool down, Vector3 position)
        {
            Input.now[0] = down;
            Input.mousePosition = position;
        }

        // Prefs are read from the file and kept in it from now on.
        public static void UsePrefs(string path)
        {
            PlayerPrefs.file = path;
            PlayerPrefs.values = File.Exists(path)
                ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
                : new Dictionary<string, int>();
        }

        public static void Frame()
        {
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (!b.started && b)
                {
                    b.started = true;
                    b.Call("Start");
                }
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.enabled && b) b.Call("Update");
            // Contact messages are sent after Update here; Unity sends them in its physics step,
            // before Update.
            Contacts();
            foreach (GameObject o in destroying.ToArray()) Remove(o);
            destroying.Clear();
            if (loading is int level)
            {
                loading = null;
                foreach (GameObject o in objects.ToArray())
                    if (!o.kept && !o.transform.parent) Remove(o);
                Application.loadedLevel = level;
                scenes[level]();
            }
            Array.Copy(Input.now, Input.before, Input.now.Length);
        }

        internal static IEnumerable<T> Live<T>() where T : Behaviour =>
            objects.SelectMany(o => o.components.OfType<T>()).Where(c => c.enabled);

        internal static bool Holds(Component c, Vector2 size, Vector2 p, float margin)
        {
            Vector3 at = c.transform.position;
            return Math.Abs(p.x - at.x) <= size.x / 2 + margin && Math.Abs(p.y - at.y) <= size.y / 2 + margin;
        }

        // Pairs of 2D boxes that start to touch (overlapping or within 0.01) get the trigger or
        // collision message on both objects.
        static void Contacts()
        {
            // Only enter messages exist here, and neither box needs a Rigidbody2D; Unity sends no
            // contact messages unless one of the pair has a Rigidbody2D.
            BoxCollider2D[] all = Live<BoxCollider2D>().ToArray();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Length; i++)
                for (int j = i + 1; j < all.Length; j++)
                {
                    BoxCollider2D a = all[i], b = all[j];
                    if (!Holds(a, new Vector2(a.size.x + b.size.x, a.size.y + b.size.y), b.transform.position, 0.01f)) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    if (a.isTrigger || b.isTrigger)
                    {
                        a.gameObject.SendMessage("OnTriggerEnter2D", b);
                        b.gameObject.SendMessage("OnTriggerEnter2D", a);
                    }
                    else
                    {
                        a.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { collider = b });
                        b.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { collider = a });
                    }
                }
            touching = now;
        }

        // Destroys an object with its children; OnDisable runs first.
        static void Remove(GameObject o)
        {
            if (o.destroyed) return;
            foreach (Transform child in o.transform.children.ToArray()) Remove(child.gameObject);
            // OnDestroy is never called here; Unity calls it after OnDisable.
            foreach (MonoBehaviour b in o.GetComponents<MonoBehaviour>()) b.Call("OnDisable");
            o.transform.parent?.children.Remove(o.transform);
            o.destroyed = true;
            foreach (Component c in o.components) c.destroyed = true;
            objects.Remove(o);
            behaviours.RemoveAll(b => b.destroyed);
        }

        // A copy with its children and components; a component keeps its public fields.
        internal static GameObject Copy(GameObject o)
        {
            GameObject copy = new GameObject(o.name) { tag = o.tag };
            copy.transform.localScale = o.transform.localScale;
            copy.transform.localEulerAngles = o.transform.localEulerAngles;
            copy.transform.localPosition = o.transform.position;
            foreach (Component c in o.components.Where(c => !(c is Transform)))
            {
                Component k = (Component)Activator.CreateInstance(c.GetType());
                // Public fields are copied as they are, so one that refers to the source object or
                // its children still points there; Unity points such references at the copy.
                foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)) f.SetValue(k, f.GetValue(c));
                copy.Add(k);
            }
            foreach (Transform child in o.transform.children)
            {
                Transform t = Copy(child.gameObject).transform;
                t.parent = copy.transform;
                t.localPosition = child.localPosition;
            }
            return copy;
        }
    }
}
