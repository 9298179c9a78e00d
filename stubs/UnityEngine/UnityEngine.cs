// A plain stand-in for the Unity engine: only what the scripts, the example and the tests call. No
// rendering, sound or physics; Engine is the host side, which builds the scenes and runs the frames.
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
        public static Vector3 operator *(Vector3 a, float k) { return new Vector3(a.x * k, a.y * k, a.z * k); }
    }

    public struct Quaternion
    {
        public Vector3 eulerAngles;
        public static Quaternion identity { get { return new Quaternion(); } }
        /// <summary>
        /// Euler keeps the angles as given, so a -90 turn reads back as -90; Unity's eulerAngles
        /// gives them in 0 to 360, here 270.
        /// </summary>
        public static Quaternion Euler(float x, float y, float z) { return new Quaternion { eulerAngles = new Vector3(x, y, z) }; }
    }

    public struct Color
    {
        /// <summary>
        /// One packed RGB int printed as #RRGGBB, unlike Unity's float r, g, b, a, whose ToString
        /// gives RGBA(...).
        /// </summary>
        public int rgb;
        public override string ToString() { return "#" + rgb.ToString("X6"); }
    }

    public static class ColorUtility
    {
        public static bool TryParseHtmlString(string htmlString, out Color color)
        {
            int rgb;
            // Any hex text parses, with or without '#', and alpha is not split out; Unity reads
            // hex only after '#' and also accepts colour names.
            bool ok = int.TryParse(htmlString.TrimStart('#'), NumberStyles.HexNumber, null, out rgb);
            color = new Color { rgb = rgb };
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
        /// <summary>
        /// Kept in memory for the process only, unlike Unity's PlayerPrefs, which keep their values
        /// between runs.
        /// </summary>
        static Dictionary<string, object> prefs = new Dictionary<string, object>();
        public static string GetString(string key, string defaultValue) { return prefs.ContainsKey(key) ? (string)prefs[key] : defaultValue; }
        public static void SetString(string key, string value) { prefs[key] = value; }
        public static int GetInt(string key, int defaultValue) { return prefs.ContainsKey(key) ? (int)prefs[key] : defaultValue; }
        public static void SetInt(string key, int value) { prefs[key] = value; }
    }

    public enum KeyCode { Space, W, A, S, D }

    public static class Input
    {
        public static HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        /// <summary>
        /// Keys come from these sets, which the host fills and Engine.Frame clears, not from a
        /// keyboard as in Unity.
        /// </summary>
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
        /// <summary>
        /// Prints the clip's name instead of playing it as Unity does.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1) { Console.WriteLine("sound: " + clip.name); }
    }

    public class WaitForSeconds
    {
        public float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class GameObject
    {
        public string name;
        public string tag;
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
            return GetComponent<T>() ?? transform.Cast<Transform>().Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
        }

        public static GameObject Find(string name) { return Engine.objects.Find(o => o.name == name); }
    }

    public class Component
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }
        internal Component Clone(GameObject owner)
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class Transform : Component, IEnumerable
    {
        public Vector3 localPosition;
        public Quaternion rotation;
        public float scale = 1;
        public Transform parent;

        float worldScale { get { return parent == null ? scale : parent.worldScale * scale; } }
        public Vector3 position { get { return parent == null ? localPosition : parent.position + localPosition * parent.worldScale; } }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 world = position;
            parent = p;
            if (worldPositionStays && p != null)
            {
                localPosition = (world + p.position * -1) * (1 / p.worldScale);
            }
        }

        public IEnumerator GetEnumerator() { return Engine.objects.Select(o => o.transform).Where(t => t.parent == this).GetEnumerator(); }
    }

    public class Collider2D : Component
    {
        // Width and height in world units, centred on the object.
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
            Engine.Resume(new Engine.Timer { owner = this, routine = Repeat(methodName, time, repeatRate), due = Engine.now, invoke = true });
        }
        IEnumerator Repeat(string methodName, float time, float repeatRate)
        {
            yield return new WaitForSeconds(time);
            while (true)
            {
                Send(methodName);
                yield return new WaitForSeconds(repeatRate);
            }
        }
        public void CancelInvoke() { Engine.timers.RemoveAll(t => t.owner == this && t.invoke); }
        /// <summary>
        /// Unity returns a Coroutine and also takes null and other yield instructions; here nothing
        /// is returned and each yield must be a WaitForSeconds.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) { Engine.Resume(new Engine.Timer { owner = this, routine = routine, due = Engine.now }); }

        // The copy joins the scene, its scripts awake at once. The game's prefabs have no children.
        public static GameObject Instantiate(GameObject original)
        {
            GameObject copy = new GameObject(original.name + "(Clone)");
            copy.tag = original.tag;
            copy.transform.localPosition = original.transform.localPosition;
            copy.components.AddRange(original.components.Skip(1).Select(c => c.Clone(copy)));
            copy.components.OfType<MonoBehaviour>().ToList().ForEach(s => s.Send("Awake"));
            return copy;
        }
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Instantiate(original);
            copy.transform.localPosition = position;
            copy.transform.rotation = rotation;
            return copy;
        }
        public static void Destroy(GameObject obj) { obj.destroyed = true; }

        internal void Send(string method, params object[] args)
        {
            MethodInfo m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m != null)
            {
                m.Invoke(this, args);
            }
        }
    }

    // The host side: scene builders by build index, the scene's objects, one frame at a time.
    public static class Engine
    {
        public static Action[] scenes;
        public static List<GameObject> objects = new List<GameObject>();
        internal static List<Timer> timers = new List<Timer>();
        internal static double now;
        internal static int load = -1;
        static HashSet<Tuple<Collider2D, Collider2D>> touching = new HashSet<Tuple<Collider2D, Collider2D>>();

        // A coroutine, or a repeating invoke run as one, due on the scaled clock.
        internal class Timer
        {
            public MonoBehaviour owner;
            public IEnumerator routine;
            public double due;
            public bool invoke;
        }

        public static List<T> All<T>() where T : Component { return objects.SelectMany(o => o.components.OfType<T>()).ToList(); }

        internal static void Resume(Timer timer)
        {
            timers.Remove(timer);
            if (timer.routine.MoveNext())
            {
                timer.due += ((WaitForSeconds)timer.routine.Current).seconds;
                timers.Add(timer);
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
            timers.Where(t => t.due <= now + 1e-6).ToList().ForEach(Resume);
            List<Collider2D> colliders = All<Collider2D>();
            foreach (Collider2D a in colliders)
            {
                foreach (Collider2D b in colliders.Where(b => b != a))
                {
                    if (!a.Touches(b))
                    {
                        touching.Remove(Tuple.Create(a, b));
                    }
                    else if (touching.Add(Tuple.Create(a, b)))
                    {
                        // Overlap alone sends the message, to each object of the pair in turn,
                        // with no trigger flag or Rigidbody2D, which Unity needs.
                        a.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(s => s.Send("OnTriggerEnter2D", b));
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
        public Color color = new Color { rgb = 0xFFFFFF };
        public bool enabled = true;
    }
}
