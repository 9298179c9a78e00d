// A plain stand-in for the Unity engine, not the engine: only what the game's scripts, the example and
// the tests call. No rendering, sound or physics; Engine is the host side that builds scenes and runs frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public static Vector3 zero { get { return new Vector3(); } }
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float k) { return new Vector3(a.x * k, a.y * k, a.z * k); }
    }

    public struct Quaternion
    {
        public Vector3 eulerAngles;
        public static Quaternion identity { get { return new Quaternion(); } }
        public static Quaternion Euler(float x, float y, float z)
        {
            Quaternion q = new Quaternion();
            q.eulerAngles = new Vector3(x, y, z);
            return q;
        }
    }

    public struct Color
    {
        public float r, g, b;
        public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; }
        public override string ToString()
        {
            return string.Format("#{0:X2}{1:X2}{2:X2}", (int)Math.Round(r * 255), (int)Math.Round(g * 255), (int)Math.Round(b * 255));
        }
    }

    public static class ColorUtility
    {
        public static bool TryParseHtmlString(string htmlString, out Color color)
        {
            int rgb = 0;
            bool ok = htmlString.Length == 7 && htmlString[0] == '#'
                && int.TryParse(htmlString.Substring(1), NumberStyles.HexNumber, null, out rgb);
            color = new Color((rgb >> 16) / 255f, (rgb >> 8 & 255) / 255f, (rgb & 255) / 255f);
            return ok;
        }
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static int Range(int minInclusive, int maxExclusive) { return random.Next(minInclusive, maxExclusive); }
        public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float timeScale = 1;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> strings = new Dictionary<string, string>();
        static Dictionary<string, int> ints = new Dictionary<string, int>();
        public static string GetString(string key, string defaultValue)
        {
            string value;
            return strings.TryGetValue(key, out value) ? value : defaultValue;
        }
        public static void SetString(string key, string value) { strings[key] = value; }
        public static int GetInt(string key, int defaultValue)
        {
            int value;
            return ints.TryGetValue(key, out value) ? value : defaultValue;
        }
        public static void SetInt(string key, int value) { ints[key] = value; }
    }

    public enum KeyCode { Space, W, A, S, D }

    public static class Input
    {
        // Keys pressed and released for the next frame; the host fills them, the frame clears them.
        public static HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
    }

    public class Sprite
    {
        public string name;
    }

    public class AudioClip
    {
        public string name;
    }

    public static class AudioSource
    {
        // There is no sound device: the clip's name is printed instead.
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1)
        {
            Console.WriteLine("sound: " + clip.name);
        }
    }

    public class WaitForSeconds
    {
        public float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class GameObject
    {
        public string name;
        public string tag = "Untagged";
        public Transform transform;
        internal List<Component> components = new List<Component>();
        internal bool destroyed;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }

        public T GetComponentInChildren<T>() where T : Component
        {
            T found = GetComponent<T>();
            foreach (Transform child in transform)
            {
                if (found == null)
                {
                    found = child.gameObject.GetComponentInChildren<T>();
                }
            }
            return found;
        }

        public static GameObject Find(string name) { return Engine.objects.Find(o => o.name == name && !o.destroyed); }
    }

    public class Component
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }
        internal Component Clone() { return (Component)MemberwiseClone(); }
    }

    public class Transform : Component, IEnumerable
    {
        public Vector3 localPosition;
        public Quaternion rotation;
        public float scale = 1;
        public Transform parent;
        List<Transform> children = new List<Transform>();

        float worldScale { get { return parent == null ? scale : parent.worldScale * scale; } }
        public Vector3 position { get { return parent == null ? localPosition : parent.position + localPosition * parent.worldScale; } }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 world = position;
            if (parent != null)
            {
                parent.children.Remove(this);
            }
            parent = p;
            if (p != null)
            {
                p.children.Add(this);
                if (worldPositionStays)
                {
                    localPosition = (world - p.position) * (1 / p.worldScale);
                }
            }
        }

        public IEnumerator GetEnumerator() { return children.GetEnumerator(); }
    }

    public class Collider2D : Component
    {
        // The box's width and height in world units, around the object's world position.
        public Vector2 size;
        internal bool Touches(Collider2D other)
        {
            Vector3 a = transform.position, b = other.transform.position;
            return Math.Abs(a.x - b.x) * 2 < size.x + other.size.x && Math.Abs(a.y - b.y) * 2 < size.y + other.size.y;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.timers.Add(new Engine.Timer { owner = this, method = methodName, due = Engine.now + time, rate = repeatRate });
        }
        public void CancelInvoke() { Engine.timers.RemoveAll(t => t.owner == this && t.method != null); }
        public void StartCoroutine(IEnumerator routine) { Engine.Resume(this, routine); }

        public static GameObject Instantiate(GameObject original)
        {
            List<MonoBehaviour> scripts = new List<MonoBehaviour>();
            GameObject copy = Copy(original, scripts);
            copy.name += "(Clone)";
            foreach (MonoBehaviour script in scripts)
            {
                script.Send("Awake");
            }
            return copy;
        }
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Instantiate(original);
            copy.transform.localPosition = position;
            copy.transform.rotation = rotation;
            return copy;
        }
        static GameObject Copy(GameObject original, List<MonoBehaviour> scripts)
        {
            GameObject copy = new GameObject(original.name);
            copy.tag = original.tag;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.rotation = original.transform.rotation;
            copy.transform.scale = original.transform.scale;
            foreach (Component c in original.components.Where(c => !(c is Transform)))
            {
                Component clone = c.Clone();
                clone.gameObject = copy;
                copy.components.Add(clone);
                if (clone is MonoBehaviour)
                {
                    scripts.Add((MonoBehaviour)clone);
                }
            }
            foreach (Transform child in original.transform)
            {
                Copy(child.gameObject, scripts).transform.SetParent(copy.transform, false);
            }
            return copy;
        }
        public static void Destroy(GameObject obj) { obj.destroyed = true; }

        // The engine calls a script's own methods, private ones too, by name.
        internal void Send(string method, params object[] args)
        {
            MethodInfo m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m != null)
            {
                m.Invoke(this, args);
            }
        }
    }

    // The host side: scene builders by build index, the scene's objects, and one frame at a time.
    public static class Engine
    {
        public static Action[] scenes;
        public static List<GameObject> objects = new List<GameObject>();
        internal static List<Timer> timers = new List<Timer>();
        internal static double now;
        internal static int load = -1;
        static HashSet<Tuple<Collider2D, Collider2D>> touching = new HashSet<Tuple<Collider2D, Collider2D>>();

        internal class Timer
        {
            public MonoBehaviour owner;
            public string method;
            public IEnumerator routine;
            public double due;
            public float rate;
        }

        public static List<T> All<T>() where T : Component
        {
            return objects.ToArray().SelectMany(o => o.components.OfType<T>()).ToList();
        }

        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                WaitForSeconds wait = routine.Current as WaitForSeconds;
                timers.Add(new Timer { owner = owner, routine = routine, due = now + (wait == null ? 0 : wait.seconds) });
            }
        }

        public static void Frame(float seconds)
        {
            if (load >= 0)
            {
                objects.Clear();
                timers.Clear();
                touching.Clear();
                scenes[load]();
                load = -1;
                All<MonoBehaviour>().ForEach(s => s.Send("Awake"));
            }
            Time.deltaTime = seconds * Time.timeScale;
            now += Time.deltaTime;
            foreach (MonoBehaviour s in All<MonoBehaviour>().Where(s => !s.started))
            {
                s.started = true;
                s.Send("Start");
            }
            All<MonoBehaviour>().ForEach(s => s.Send("Update"));
            foreach (Timer t in timers.ToArray())
            {
                if (timers.Contains(t) && t.due <= now + 1e-6)
                {
                    if (t.method == null)
                    {
                        timers.Remove(t);
                        Resume(t.owner, t.routine);
                    }
                    else
                    {
                        t.due += t.rate;
                        t.owner.Send(t.method);
                    }
                }
            }
            List<Collider2D> colliders = All<Collider2D>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (!a.Touches(b))
                    {
                        touching.Remove(Tuple.Create(a, b));
                    }
                    else if (touching.Add(Tuple.Create(a, b)))
                    {
                        a.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(s => s.Send("OnTriggerEnter2D", b));
                        b.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(s => s.Send("OnTriggerEnter2D", a));
                    }
                }
            }
            Input.down.Clear();
            Input.up.Clear();
            objects.RemoveAll(o => o.destroyed);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Takes effect at the start of the next frame, never in the middle of one.
        public static void LoadScene(int sceneBuildIndex) { Engine.load = sceneBuildIndex; }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Image : Component
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1);
        public bool enabled = true;
    }
}
