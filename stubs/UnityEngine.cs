/*
 * Stand-in for the Unity engine, which can't be had here: the scene of game objects and
 * components, the frame loop that sends the scripts their messages, coroutines and Invoke, time,
 * input, PlayerPrefs, Application and scene loading. Nothing is drawn. The host (example/)
 * registers the scenes, calls Engine.Frame and reads the components' state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>Copies the object with its children and its components' fields into a new active object.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = original.Copy();
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            // The copy is always activated here, while Unity's clone keeps the original's active
            // state.
            copy.SetActive(true);
            return copy;
        }

        /// <summary>Removes the object and its children at the end of the frame that is t seconds of game time away.</summary>
        public static void Destroy(GameObject obj, float t = 0) => Engine.destroys.Add((obj, Time.time + t));
    }

    public class GameObject : Object
    {
        public readonly Transform transform;
        readonly List<Component> components = new List<Component>();
        bool active = true;
        internal bool destroyed;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            foreach (var type in components) Add((Component)Activator.CreateInstance(type));
            Engine.All.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>Deactivating stops the coroutines of every behaviour that is no longer active.</summary>
        public void SetActive(bool value)
        {
            // No OnEnable or OnDisable is sent here, unlike Unity, which sends them when the
            // active state changes.
            active = value;
            if (!value) Engine.routines.RemoveAll(r => !r.owner.gameObject.activeInHierarchy);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T AddComponent<T>() where T : Component, new() => (T)Add(new T());

        Component Add(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        internal GameObject Copy()
        {
            var copy = new GameObject(name) { active = active };
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            copy.transform.localScale = transform.localScale;
            foreach (var c in components.Skip(1)) copy.Add(c.Clone());
            foreach (Transform child in transform) child.gameObject.Copy().transform.Attach(copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Component Clone()
        {
            // This is a shallow copy, so a cloned script's fields still point at the original's
            // objects; Unity's Instantiate points references inside the copied hierarchy at the
            // copies instead.
            var c = (Component)MemberwiseClone();
            if (c is MonoBehaviour b) b.awake = b.started = false;
            return c;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awake, started;

        /// <summary>Runs the coroutine at once up to its first yield.</summary>
        public void StartCoroutine(IEnumerator routine) => Engine.Step(new Engine.Routine { owner = this, it = routine });

        public void StopAllCoroutines() => Engine.routines.RemoveAll(r => r.owner == this);

        public void Invoke(string methodName, float time) => StartCoroutine(Later(methodName, time));

        IEnumerator Later(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            Engine.Send(this, methodName);
        }

        public static void print(object message) => Console.WriteLine(message);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    /// <summary>The host's side of the engine: the objects of the scene and the frame loop.</summary>
    public static class Engine
    {
        internal class Routine
        {
            internal MonoBehaviour owner;
            internal IEnumerator it;
            internal float wake;
        }

        public static readonly List<GameObject> All = new List<GameObject>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static readonly List<(GameObject obj, float at)> destroys = new List<(GameObject, float)>();
        internal static string load;
        /// <summary>Set once Application.Quit has run; the host then ends.</summary>
        public static bool quit;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Takes a prefab out of the scene, so that only its copies play.</summary>
        public static void Prefab(GameObject obj)
        {
            All.Remove(obj);
            foreach (Transform child in obj.transform) Prefab(child.gameObject);
        }

        public static void Frame(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (var b in Behaviours()) Wake(b);
            foreach (var b in Behaviours().Where(b => b.enabled && !b.started))
            {
                Wake(b);
                b.started = true;
                Send(b, "Start");
            }
            foreach (var b in Behaviours())
                if (b.enabled && b.started && b.gameObject.activeInHierarchy) Send(b, "Update");
            foreach (var r in routines.Where(r => r.wake <= Time.time).ToList())
                if (routines.Contains(r)) Step(r);
            Physics();
            foreach (var d in destroys.Where(d => d.at <= Time.time).ToList())
            {
                destroys.Remove(d);
                Remove(d.obj);
            }
            if (load != null)
            {
                var scene = load;
                load = null;
                All.ToList().ForEach(Remove);
                destroys.Clear();
                Console.WriteLine("Scene loaded: " + scene);
                SceneManager.scenes[scene]();
            }
            Input.keysDown.Clear();
            Input.keysUp.Clear();
            Input.mouseDown = false;
            Input.touches = new Touch[0];
        }

        static List<MonoBehaviour> Behaviours() => All.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<MonoBehaviour>()).ToList();

        static void Wake(MonoBehaviour b)
        {
            if (b.awake) return;
            b.awake = true;
            Send(b, "Awake");
        }

        /// <summary>Calls a message, private or public, on each script of the object.</summary>
        public static void Send(GameObject obj, string message, params object[] args)
        {
            foreach (var b in obj.GetComponents<MonoBehaviour>()) Send(b, message, args);
        }

        public static void Broadcast(string message, params object[] args)
        {
            foreach (var g in All.Where(g => g.activeInHierarchy).ToList()) Send(g, message, args);
        }

        internal static void Send(MonoBehaviour b, string message, params object[] args)
        {
            var key = (b.GetType(), message);
            if (!methods.TryGetValue(key, out var m))
                methods[key] = m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                // A message method that returns IEnumerator, such as a coroutine Start, is called
                // but its enumerator is dropped, so its body never runs; Unity runs such a method
                // as a coroutine.
                m?.Invoke(b, args.Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine(e.InnerException);
            }
        }

        internal static void Step(Routine r)
        {
            routines.Remove(r);
            try
            {
                if (!r.it.MoveNext()) return;
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                return;
            }
            // A routine begun by StartCoroutine during Awake, Start or Update that yields null
            // gets wake = Time.time, so the routine pass later in that same Frame resumes it;
            // Unity resumes after a null yield in the next frame.
            r.wake = Time.time + (r.it.Current is WaitForSeconds w ? w.seconds : 0);
            routines.Add(r);
        }

        static void Remove(GameObject obj)
        {
            foreach (Transform child in obj.transform) Remove(child.gameObject);
            obj.transform.Attach(null);
            obj.destroyed = true;
            All.Remove(obj);
            routines.RemoveAll(r => r.owner.gameObject == obj);
        }

        /// <summary>
        /// Gravity moves each body; an object named "Ground" is a floor at its height that stops a
        /// body's fall, slows it along the floor, and sends OnCollisionEnter each time it lands.
        /// </summary>
        static void Physics()
        {
            var ground = All.FirstOrDefault(g => g.name == "Ground" && g.activeInHierarchy);
            foreach (var body in All.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Rigidbody>()).Where(b => b != null).ToList())
            {
                body.velocity.y -= 9.81f * Time.deltaTime;
                var p = body.transform.position + body.velocity * Time.deltaTime;
                bool landed = ground != null && p.y <= ground.transform.position.y;
                if (landed)
                {
                    p.y = ground.transform.position.y;
                    body.velocity.y = Math.Max(body.velocity.y, 0);
                    body.velocity.x *= Math.Max(0, 1 - 2 * Time.deltaTime);
                    body.velocity.z *= Math.Max(0, 1 - 2 * Time.deltaTime);
                }
                body.transform.position = p;
                if (landed && !body.grounded) Send(body.gameObject, "OnCollisionEnter", new Collision { gameObject = ground });
                body.grounded = landed;
            }
        }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float time;
        public static float timeScale = 1;
    }

    public enum KeyCode { Escape = 27, Space = 32 }

    public struct Touch
    {
        public Vector2 position;
        public Vector2 deltaPosition;
    }

    /// <summary>Set by the host for a frame; the presses, releases and touches last that one frame.</summary>
    public static class Input
    {
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
        public static bool mouseDown, mouseHeld;
        public static Vector3 mousePosition;
        public static Touch[] touches = new Touch[0];

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);
        /// <summary>
        /// The button number is ignored here and every button reads the one mouse state; Unity
        /// tells buttons 0, 1 and 2 apart.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => mouseDown;
        public static bool GetMouseButton(int button) => mouseHeld;
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
    }

    /// <summary>Kept in a file in Application.persistentDataPath; a missing key reads 0.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, double> prefs = new Dictionary<string, double>();
        static string file;

        static Dictionary<string, double> Prefs
        {
            get
            {
                var path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
                if (path != file)
                {
                    file = path;
                    prefs.Clear();
                    if (File.Exists(path))
                        foreach (var line in File.ReadAllLines(path))
                            prefs[line[..line.LastIndexOf('=')]] = double.Parse(line[(line.LastIndexOf('=') + 1)..], CultureInfo.InvariantCulture);
                }
                return prefs;
            }
        }

        static void Set(string key, double value)
        {
            Prefs[key] = value;
            File.WriteAllLines(file, prefs.Select(p => p.Key + "=" + p.Value.ToString("R", CultureInfo.InvariantCulture)));
        }

        public static int GetInt(string key) => (int)Prefs.GetValueOrDefault(key);
        public static float GetFloat(string key) => (float)Prefs.GetValueOrDefault(key);
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);

        public static void DeleteAll()
        {
            Prefs.Clear();
            File.Delete(file);
        }
    }

    public static class Application
    {
        public static string persistentDataPath => Directory.CreateDirectory(Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "BirdGame")).FullName;

        public static void Quit()
        {
            Engine.Broadcast("OnApplicationQuit");
            Engine.quit = true;
        }

        public static void OpenURL(string url) => Console.WriteLine("Open URL: " + url);
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>A load asked for in a frame happens at its end: the scene's objects go and the host's builder for the name runs.</summary>
    public static class SceneManager
    {
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static void LoadScene(string sceneName) => Engine.load = sceneName;
        /// <summary>
        /// This returns nothing and loads at the end of the frame just as LoadScene does; Unity's
        /// LoadSceneAsync returns an AsyncOperation.
        /// </summary>
        public static void LoadSceneAsync(string sceneName) => Engine.load = sceneName;
    }
}
