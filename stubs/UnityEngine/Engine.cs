// Stand-in for the Unity engine's player loop, which is not rebuilt: the script lifecycle, time,
// invokes, coroutines, destruction and scene loading, plus Input, PlayerPrefs, Application, Debug,
// Resources and SceneManager. The host drives it: Step runs one frame, Trigger and Collide report
// contacts, SceneManager.Register names a scene's builder.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Where Debug.Log, Application and the service stand-ins print.</summary>
        public static TextWriter Out = Console.Out;
        /// <summary>
        /// Every Step advances exactly this much, times timeScale. In Unity, frame time follows
        /// real time.
        /// </summary>
        public const double FrameTime = 0.02;
        public static bool QuitRequested { get; internal set; }

        internal static readonly List<GameObject> Scene = new List<GameObject>();
        internal static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();
        internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static System.Random random = new System.Random(1);
        static readonly List<(MonoBehaviour target, MethodInfo method, double due)> invokes = new List<(MonoBehaviour, MethodInfo, double)>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<Object, double> destroys = new Dictionary<Object, double>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static int loading, frame;
        static double now, fixedNow;
        static string sceneToLoad;

        public static IEnumerable<GameObject> Objects => Scene;

        /// <summary>A fresh start of the program: no objects, time 0, saved data read again.</summary>
        public static void Reset(int seed = 1)
        {
            Unload();
            ignored.Clear();
            now = fixedNow = 0;
            frame = 0;
            Time.time = Time.deltaTime = Time.fixedTime = 0;
            Time.timeScale = 1;
            random = new System.Random(seed);
            Input.Clear();
            PlayerPrefs.Reload();
            QuitRequested = false;
            sceneToLoad = null;
        }

        /// <summary>Takes an object out of the scene, as a prefab or resource that Instantiate copies.</summary>
        public static GameObject MakeAsset(GameObject g)
        {
            foreach (var t in g.transform.children) MakeAsset(t.gameObject);
            Scene.Remove(g);
            g.inScene = false;
            return g;
        }

        /// <summary>One frame: Start, fixed steps with physics, Update, due invokes and coroutines, then Flush.</summary>
        public static void Step()
        {
            frame++;
            double dt = FrameTime * Time.timeScale;
            now += dt;
            Time.time = (float)now;
            Time.deltaTime = (float)dt;
            foreach (var mb in Scripts().Where(mb => !mb.started && mb.awoken))
            {
                mb.started = true;
                Call(mb, "Start");
            }
            while (fixedNow + Time.fixedDeltaTime <= now + 1e-6)
            {
                fixedNow += Time.fixedDeltaTime;
                Time.fixedTime = (float)fixedNow;
                Time.deltaTime = Time.fixedDeltaTime;
                RunAll("FixedUpdate");
                foreach (var rb in Object.FindObjectsOfType<Rigidbody>()) rb.Simulate(Time.fixedDeltaTime);
            }
            Time.deltaTime = (float)dt;
            RunAll("Update");
            foreach (var inv in invokes.Where(i => i.due <= now + 1e-6).ToList())
            {
                invokes.Remove(inv);
                if (inv.target) Call(inv.target, inv.method);
            }
            foreach (var c in coroutines.Where(c => c.frame < frame && c.resumeAt <= now + 1e-6).ToList())
            {
                if (c.owner && c.owner.gameObject.activeInHierarchy) Advance(c);
                else c.done = true;
            }
            coroutines.RemoveAll(c => c.done);
            Input.EndFrame();
            Flush();
        }

        /// <summary>The end of a frame: due destructions, then a requested scene load.</summary>
        public static void Flush()
        {
            foreach (var d in destroys.Where(d => d.Value <= now + 1e-6).ToList())
            {
                destroys.Remove(d.Key);
                Kill(d.Key);
            }
            if (sceneToLoad == null) return;
            string name = sceneToLoad;
            sceneToLoad = null;
            Unload();
            loading++;
            builders[name]();
            loading--;
            foreach (var g in Scene.Where(g => g.transform.parent == null).ToList()) Awaken(g);
        }

        // What a scene leaves behind when it goes: its objects, invokes, coroutines and pending destructions.
        static void Unload()
        {
            foreach (var g in Scene.ToArray()) Kill(g);
            invokes.Clear();
            coroutines.Clear();
            destroys.Clear();
        }

        /// <summary>The engine's report that other entered trigger: both sides get OnTriggerEnter, then OnTriggerStay.</summary>
        public static bool Trigger(GameObject trigger, GameObject other) =>
            Contact(trigger, other, c => c, "OnTriggerEnter", "OnTriggerStay");

        /// <summary>The engine's report that other hit hit: both sides get OnCollisionEnter.</summary>
        public static bool Collide(GameObject hit, GameObject other) =>
            Contact(hit, other, c => new Collision { collider = c }, "OnCollisionEnter");

        static bool Contact(GameObject a, GameObject b, Func<Collider, object> arg, params string[] messages)
        {
            Collider ca = a.GetComponent<Collider>(), cb = b.GetComponent<Collider>();
            // Contacts happen only when the host reports them, whereas Unity's physics detects
            // overlaps on its own every fixed step.
            if (!ca || !cb || !ca.enabled || !cb.enabled || !a.activeInHierarchy || !b.activeInHierarchy || ignored.Contains((ca, cb)))
                return false;
            foreach (string m in messages)
            {
                Send(a, m, arg(cb));
                Send(b, m, arg(ca));
            }
            return true;
        }

        static void Send(GameObject g, string method, object arg)
        {
            foreach (var mb in g.components.OfType<MonoBehaviour>().ToList()) Call(mb, method, arg);
        }

        /// <summary>Sends a message, such as OnApplicationFocus, to every active script.</summary>
        public static void SendToAll(string method, object arg)
        {
            foreach (var mb in Scripts()) Call(mb, method, arg);
        }

        internal static void LoadScene(string name) => sceneToLoad = name;

        internal static void Register(GameObject g)
        {
            Scene.Add(g);
            g.inScene = true;
        }

        internal static void Awaken(GameObject g)
        {
            if (loading > 0 || !g.activeInHierarchy) return;
            foreach (var mb in g.components.OfType<MonoBehaviour>().Where(mb => !mb.awoken).ToList())
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            foreach (var t in g.transform.children.ToList()) Awaken(t.gameObject);
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj == null) return;
            double due = now + t;
            if (!destroys.TryGetValue(obj, out double d) || due < d) destroys[obj] = due;
        }

        static void Kill(Object obj)
        {
            if (obj.destroyed) return;
            obj.destroyed = true;
            if (obj is Component c)
            {
                c.gameObject.components.Remove(c);
                return;
            }
            var g = (GameObject)obj;
            foreach (var t in g.transform.children.ToList()) Kill(t.gameObject);
            foreach (var k in g.components) k.destroyed = true;
            g.transform.SetParentKeepLocal(null);
            Scene.Remove(g);
        }

        internal static GameObject Instantiate(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            loading++;
            var copy = Copy(original, null, map);
            copy.name = original.name + "(Clone)";
            copy.transform.localPosition = original.transform.position;
            copy.transform.localRotation = original.transform.rotation;
            // References to objects inside the original point to their copies, as in Unity.
            foreach (var k in map.Values.OfType<Component>())
                for (var t = k.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(k) is Object o && map.TryGetValue(o, out var mapped)) f.SetValue(k, mapped);
            loading--;
            Awaken(copy);
            return copy;
        }

        static GameObject Copy(GameObject g, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(g.name) { tag = g.tag, activeSelf = g.activeSelf };
            map[g] = copy;
            map[g.transform] = copy.transform;
            copy.transform.SetParentKeepLocal(parent);
            copy.transform.localPosition = g.transform.localPosition;
            copy.transform.localRotation = g.transform.localRotation;
            copy.transform.localScale = g.transform.localScale;
            foreach (var c in g.components.Where(c => !(c is Transform)))
            {
                var k = (Component)c.Clone();
                if (k is MonoBehaviour mb) mb.awoken = mb.started = false;
                k.Cloned();
                map[c] = copy.Attach(k);
            }
            foreach (var t in g.transform.children) Copy(t.gameObject, copy.transform, map);
            return copy;
        }

        internal static void Invoke(MonoBehaviour target, string name, float delay)
        {
            var m = Find(target.GetType(), name, 0);
            if (m == null) Debug.Log($"Trying to Invoke method: {target.GetType().Name}.{name} couldn't be called.");
            else invokes.Add((target, m, now + delay));
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            if (c.done) return;
            try
            {
                if (!c.routine.MoveNext()) { c.done = true; return; }
            }
            catch (Exception e)
            {
                c.done = true;
                Report(e);
                return;
            }
            c.frame = frame;
            c.resumeAt = now + (c.routine.Current is WaitForSeconds w ? w.seconds : 0);
        }

        static IEnumerable<MonoBehaviour> Scripts() =>
            Scene.ToList().SelectMany(g => g.components.OfType<MonoBehaviour>().ToList())
                .Where(mb => !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy);

        static void RunAll(string method)
        {
            foreach (var mb in Scripts().Where(mb => mb.started)) Call(mb, method);
        }

        static void Call(MonoBehaviour mb, string name, params object[] args) => Call(mb, Find(mb.GetType(), name, args.Length), args);

        static void Call(MonoBehaviour mb, MethodInfo m, params object[] args)
        {
            if (m == null) return;
            try
            {
                m.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
            }
        }

        // As Unity's console does, an exception in a script is printed and the frame goes on.
        static void Report(Exception e) =>
            Debug.Log($"{e.GetType().Name}: {e.Message} {e.StackTrace?.Split('\n').FirstOrDefault()?.Trim()}");

        static MethodInfo Find(Type type, string name, int argc)
        {
            if (methods.TryGetValue((type, name, argc), out var m)) return m;
            for (var t = type; m == null && t != null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argc);
            return methods[(type, name, argc)] = m;
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal double resumeAt;
        internal int frame;
        internal bool done;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float fixedTime { get; internal set; }
        /// <summary>
        /// Fixed at 0.02 with no setter, unlike Unity, where fixedDeltaTime can be assigned.
        /// </summary>
        public static float fixedDeltaTime => 0.02f;
        public static float timeScale { get; set; } = 1;
    }

    /// <summary>
    /// Carries no data, unlike Unity's Touch with position and phase; only the number of touches
    /// means anything here.
    /// </summary>
    public struct Touch { }

    /// <summary>
    /// Only these two keys exist, so the host's "key" command accepts no other name.
    /// </summary>
    public enum KeyCode { None, Escape }

    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        public static Touch[] touches { get; private set; } = new Touch[0];
        public static int touchCount => touches.Length;
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static float GetAxis(string name) => axes.TryGetValue(name, out float v) ? v : 0;

        // For the host: the joystick, the fingers on the screen and a key pressed for the next frame.
        public static void SetAxis(string name, float value) => axes[name] = value;
        public static void SetTouches(int count) => touches = new Touch[count];
        public static void PressKey(KeyCode key) => down.Add(key);

        internal static void EndFrame() => down.Clear();

        internal static void Clear()
        {
            axes.Clear();
            down.Clear();
            touches = new Touch[0];
        }
    }

    /// <summary>Saved data, kept in a file that the WHALE_PREFS environment variable names (whale.prefs by default).</summary>
    public static class PlayerPrefs
    {
        public static string FilePath = Environment.GetEnvironmentVariable("WHALE_PREFS") ?? "whale.prefs";
        static Dictionary<string, string> data;
        static string loadedFrom;

        static Dictionary<string, string> Data
        {
            get
            {
                if (data == null || loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    data = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
                }
                return data;
            }
        }

        internal static void Reload() => data = null;

        public static string GetString(string key, string defaultValue = "") => Data.TryGetValue("string:" + key, out var v) ? v : defaultValue;
        public static int GetInt(string key, int defaultValue = 0) => Data.TryGetValue("int:" + key, out var v) ? int.Parse(v) : defaultValue;
        public static void SetString(string key, string value) => Set("string:" + key, value);
        public static void SetInt(string key, int value) => Set("int:" + key, value.ToString());

        static void Set(string key, string value)
        {
            Data[key] = value;
            // Every set is written to the file at once, unlike Unity, which writes to disk on
            // PlayerPrefs.Save or when the application quits.
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Data));
        }
    }

    public static class Debug
    {
        /// <summary>
        /// Writes only the message, without Unity's stack trace or log types.
        /// </summary>
        public static void Log(object message) => Engine.Out.WriteLine(message);
    }

    public static class Application
    {
        /// <summary>
        /// Only stored; nothing here reads it, whereas Unity uses it to limit the frame rate.
        /// </summary>
        public static int targetFrameRate { get; set; }
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL " + url);

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            Engine.QuitRequested = true;
        }
    }

    /// <summary>
    /// Load never fails: any path gives a new empty object, unlike Unity, which returns null when
    /// no asset is at that path.
    /// </summary>
    public static class Resources
    {
        /// <summary>A blank placeholder of that name: no asset is shipped.</summary>
        public static Object Load(string path) => Engine.MakeAsset(new GameObject(path));
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Replaces the scene at the end of the frame with the one the host builds under that name.</summary>
        public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);

        /// <summary>For the host: the builder of a scene that the code loads by name.</summary>
        public static void Register(string sceneName, System.Action builder) => Engine.builders[sceneName] = builder;
    }
}
