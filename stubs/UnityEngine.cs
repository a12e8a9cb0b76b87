// Stand-in for the Unity engine (namespace UnityEngine), which cannot be had here: the types and members
// that the game's scripts call, plus Engine, what the example needs to build a scene and run frames.
// Nothing is drawn; objects, components, activation, frames, input and PlayerPrefs work as the scripts expect.
using System;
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
        internal bool m_Destroyed;

        // A destroyed object equals null and is false, as in the engine.
        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }
        public static bool operator ==(Object a, Object b) { return IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return base.GetHashCode(); }

        internal Object Clone() { return (Object)MemberwiseClone(); }

        // Copies a game object with its children and components; references inside the copy point at the copy.
        // The copy has no parent and keeps its activeSelf.
        public static T Instantiate<T>(T original) where T : Object
        {
            var copies = new Dictionary<Object, Object>();
            // Only game objects can be copied here; a component fails the cast, while Unity copies
            // the component's game object and returns the matching component.
            GameObject copy = ((GameObject)(Object)original).Copy(null, copies);
            foreach (Component c in copies.Values.OfType<Component>())
                for (Type t = c.GetType(); t != null; t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(c) is Object o && copies.TryGetValue(o, out Object to))
                            f.SetValue(c, to);
            copy.Refresh();
            return (T)(Object)copy;
        }

        // Disables and drops the game object with its children.
        public static void Destroy(Object obj)
        {
            GameObject go = (GameObject)obj;
            go.SetActive(false);
            go.transform.parent = null;
            go.Drop();
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> s_All = new List<GameObject>();
        internal readonly List<Component> m_Components = new List<Component>();
        bool m_Active = true;
        public readonly Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            s_All.Add(this);
        }

        public bool activeSelf { get { return m_Active; } }
        public bool activeInHierarchy { get { return m_Active && !m_Destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            m_Active = value;
            Refresh();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            m_Components.Add(c);
            if (c is MonoBehaviour b)
            {
                MonoBehaviour.s_All.Add(b);
                b.SetEnabled(activeInHierarchy);
            }
            return c;
        }

        public T GetComponent<T>() where T : Component
        {
            return m_Components.OfType<T>().FirstOrDefault();
        }

        // Calls Awake (once), OnEnable and OnDisable where a behaviour's activity changed, here and below.
        internal void Refresh()
        {
            foreach (MonoBehaviour b in m_Components.OfType<MonoBehaviour>().ToArray())
                b.SetEnabled(activeInHierarchy);
            foreach (Transform t in transform.m_Children.ToArray())
                t.gameObject.Refresh();
        }

        internal GameObject Copy(Transform parent, Dictionary<Object, Object> copies)
        {
            var go = new GameObject(name) { m_Active = m_Active };
            copies[this] = go;
            copies[transform] = go.transform;
            go.transform.localPosition = transform.localPosition;
            go.transform.localScale = transform.localScale;
            go.transform.SetParent(parent);
            foreach (Component c in m_Components)
            {
                Component cc = (Component)c.Clone();
                copies[c] = cc;
                go.m_Components.Add(cc);
                if (cc is MonoBehaviour b)
                {
                    b.Unstart();
                    MonoBehaviour.s_All.Add(b);
                }
            }
            foreach (Transform t in transform.m_Children)
                t.gameObject.Copy(go.transform, copies);
            return go;
        }

        internal void Drop()
        {
            foreach (Transform t in transform.m_Children.ToArray())
                t.gameObject.Drop();
            m_Destroyed = true;
            foreach (Component c in m_Components)
            {
                c.m_Destroyed = true;
                if (c is MonoBehaviour b) MonoBehaviour.s_All.Remove(b);
            }
            s_All.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> m_Children = new List<Transform>();
        Transform m_Parent;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public IEnumerable<Transform> children { get { return m_Children; } }

        public Transform parent
        {
            get { return m_Parent; }
            set
            {
                SetParent(value);
                gameObject.Refresh();
            }
        }

        internal void SetParent(Transform value)
        {
            if (!ReferenceEquals(m_Parent, null)) m_Parent.m_Children.Remove(this);
            m_Parent = value;
            if (!ReferenceEquals(value, null)) value.m_Children.Add(this);
        }
    }

    public class MonoBehaviour : Component
    {
        internal static readonly List<MonoBehaviour> s_All = new List<MonoBehaviour>();
        static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();
        bool m_Awoken, m_Enabled;
        internal bool m_Started;

        internal bool live { get { return m_Enabled && !m_Destroyed; } }

        // A copy starts afresh: Awake, OnEnable and Start are still to come.
        internal void Unstart() { m_Awoken = m_Enabled = m_Started = false; }

        internal void SetEnabled(bool on)
        {
            if (on == m_Enabled) return;
            m_Enabled = on;
            if (on && !m_Awoken)
            {
                m_Awoken = true;
                Call("Awake");
            }
            Call(on ? "OnEnable" : "OnDisable");
        }

        // Calls the behaviour's own method of that name, public or private, as the engine does.
        internal void Call(string method)
        {
            var key = (GetType(), method);
            if (!s_Methods.TryGetValue(key, out MethodInfo m))
                s_Methods[key] = m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (m != null) m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }

    public class Camera : Component
    {
        // Half the screen's height in world units; the camera is orthographic and centred on the origin.
        public float orthographicSize = 5;

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            // The camera object's own position is ignored here and z passes through unchanged;
            // Unity works from the camera's transform.
            float scale = 2 * orthographicSize / Screen.height;
            return new Vector3((p.x - Screen.width / 2f) * scale, (p.y - Screen.height / 2f) * scale, p.z);
        }
    }

    public class Collider2D : Component { }

    public static class Physics2D
    {
        // No colliders here, so no point is over one.
        public static Collider2D OverlapPoint(Vector2 point, int layerMask) { return null; }
    }

    public struct LayerMask { public int value; }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 up { get { return new Vector3(0, 1, 0); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator *(float d, Vector3 a) { return a * d; }
        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", x, y, z); }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; a = 1; }
        public static Color white { get { return new Color(1, 1, 1); } }
    }

    public static class Mathf
    {
        public static int FloorToInt(float f) { return (int)Math.Floor(f); }
        public static float Sin(float f) { return (float)Math.Sin(f); }
        public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
        public static int Abs(int i) { return Math.Abs(i); }
    }

    public static class Random
    {
        static readonly System.Random s_Random = new System.Random();
        // From min to max, max left out.
        public static int Range(int min, int max) { return s_Random.Next(min, max); }
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at a sixtieth of a second here; in Unity it is the measured length of the last
        /// frame.
        /// </summary>
        public static float deltaTime = 1f / 60;
    }

    public static class Screen
    {
        /// <summary>
        /// Settable here; in Unity they are read-only and report the actual display.
        /// </summary>
        public static int width, height;
    }

    public enum SystemLanguage { Chinese, English, French, German, Italian, Japanese, Korean, Portuguese, Russian, Spanish, Unknown }

    public static class Application
    {
        public static int targetFrameRate;
        // Set by Quit: the example's loop ends.
        public static bool quitRequested;

        // From the current culture; Unknown when it is none of SystemLanguage's names.
        public static SystemLanguage systemLanguage
        {
            get { return Enum.TryParse(CultureInfo.CurrentUICulture.EnglishName.Split(' ')[0], out SystemLanguage lang) ? lang : SystemLanguage.Unknown; }
        }

        public static void Quit()
        {
            // Only prints and sets the flag; Unity's Quit shuts a built player down.
            Console.WriteLine("application: quit");
            quitRequested = true;
        }

        /// <summary>
        /// Prints the address instead of opening it.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("open: " + url); }
    }

    // Keeps its ints in a file, so that they outlive the program.
    public static class PlayerPrefs
    {
        static string s_Path = "PlayerPrefs.txt";
        static Dictionary<string, int> s_Ints;

        // The file: PlayerPrefs.txt in the working directory, unless set.
        public static string path
        {
            get { return s_Path; }
            set { s_Path = value; s_Ints = null; }
        }

        static Dictionary<string, int> ints
        {
            get
            {
                if (s_Ints == null)
                    s_Ints = File.Exists(s_Path) ? File.ReadAllLines(s_Path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();
                return s_Ints;
            }
        }

        public static bool HasKey(string key) { return ints.ContainsKey(key); }
        public static int GetInt(string key, int defaultValue) { return ints.TryGetValue(key, out int v) ? v : defaultValue; }
        /// <summary>
        /// Each SetInt or DeleteKey rewrites the whole file at once; Unity keeps changes in memory
        /// until PlayerPrefs.Save or quitting.
        /// </summary>
        public static void SetInt(string key, int value) { ints[key] = value; Save(); }
        public static void DeleteKey(string key) { ints.Remove(key); Save(); }
        static void Save() { File.WriteAllLines(s_Path, ints.Select(p => p.Key + "=" + p.Value)); }
    }

    public class TextAsset : Object { public string text; }

    public static class Resources
    {
        // Reads Resources/<path>.json from the program's folder; null when there is none.
        public static T Load<T>(string path) where T : Object
        {
            // Only TextAssets from .json files load here, and any other T gives null; Unity loads
            // every asset type its Resources folders hold.
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            return File.Exists(file) ? new TextAsset { text = File.ReadAllText(file) } as T : null;
        }

        /// <summary>
        /// Does nothing here; Unity frees the asset's memory.
        /// </summary>
        public static void UnloadAsset(Object asset) { }
    }

    public enum KeyCode { Escape }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    // What the player does in the current frame, set by the example: touches, and the keys released.
    public static class Input
    {
        public static Touch[] touches = new Touch[0];
        public static readonly List<KeyCode> keysUp = new List<KeyCode>();
        public static int touchCount { get { return touches.Length; } }
        public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine("log: " + message); }
        public static void LogWarning(object message) { Console.WriteLine("warning: " + message); }
    }

    public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }

    // The engine's player loop, for the example: the objects of the scene, frames, and a fresh start.
    public static class Engine
    {
        public static IEnumerable<GameObject> objects { get { return GameObject.s_All; } }

        // Start on every active behaviour that has not started, then Update on every active one.
        public static void Frame()
        {
            MonoBehaviour[] live = MonoBehaviour.s_All.ToArray();
            foreach (MonoBehaviour b in live)
                if (b.live && !b.m_Started)
                {
                    b.m_Started = true;
                    b.Call("Start");
                }
            foreach (MonoBehaviour b in live)
                if (b.live && b.m_Started)
                    b.Call("Update");
            Input.touches = new Touch[0];
            Input.keysUp.Clear();
        }

        // Destroys every object, so that a new scene can be built.
        public static void Clear()
        {
            foreach (GameObject go in GameObject.s_All.Where(g => g.transform.parent == null).ToArray())
                Object.Destroy(go);
            Application.quitRequested = false;
        }
    }
}
