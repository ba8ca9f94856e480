// Stand-in for the Unity player loop: messages by reflection, the frame, coroutines, Invoke, deferred
// destroys and scene loads. The start (play/) and the tests drive it through Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal class Timer { public MonoBehaviour owner; public string method; public float at; }

        internal static List<GameObject> roots = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Timer> invokes = new List<Timer>();
        internal static List<Object> destroyQueue = new List<Object>();
        static List<Action> later = new List<Action>();
        internal static string sceneToLoad;
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Scene builders by name, registered by the start in place of Unity scenes.</summary>
        public static Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static event Action Tick;
        public static TextWriter Output = Console.Out;
        public static int Errors;
        public static bool QuitRequested;

        public static void Print(string line) { Output.WriteLine(line); }
        public static void Later(Action a) { later.Add(a); }
        public static IEnumerable<GameObject> Roots { get { return roots.ToArray(); } }

        /// <summary>Empties the world, the saves and the clock (each test starts from here).</summary>
        public static void Reset()
        {
            roots.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); destroyQueue.Clear(); later.Clear();
            sceneToLoad = null; Errors = 0; QuitRequested = false;
            Time.time = 0; Input.pressed.Clear(); Input.current.Clear();
            PlayerPrefs.DeleteAll();
            Resources.cache.Clear();
            Physics.pairs.Clear();
        }

        public static void Step()
        {
            Time.time += Time.deltaTime;
            Input.current = new HashSet<KeyCode>(Input.pressed);
            Input.pressed.Clear();
            Action[] now = later.ToArray();
            later.Clear();
            foreach (Action a in now) Try(a);
            foreach (MonoBehaviour b in Live()) if (!b.started) { b.started = true; Send(b, "Start"); }
            // Runs exactly once per frame at the frame's fixed deltaTime, unlike Unity, whose
            // fixed time step can run FixedUpdate zero or several times in one frame.
            foreach (MonoBehaviour b in Live()) Send(b, "FixedUpdate");
            Physics.Step();
            foreach (MonoBehaviour b in Live()) if (b.started) Send(b, "Update");
            foreach (Coroutine c in coroutines.ToArray()) StepCoroutine(c);
            foreach (Timer t in invokes.ToArray())
                if (Time.time >= t.at - 1e-4f)
                {
                    invokes.Remove(t);
                    Send(t.owner, t.method);
                }
            Try(() => Tick?.Invoke());
            foreach (MonoBehaviour b in Live()) if (b.started) Send(b, "LateUpdate");
            Object[] dead = destroyQueue.ToArray();
            destroyQueue.Clear();
            foreach (Object o in dead) DestroyNow(o);
            Input.current.Clear();
            if (sceneToLoad != null)
            {
                string scene = sceneToLoad;
                sceneToLoad = null;
                foreach (GameObject root in roots.ToArray()) if (!root.keep) DestroyNow(root);
                // A name the start never registered throws KeyNotFoundException out of Step,
                // unlike Unity, which logs an error that the scene cannot be loaded.
                Scenes[scene]();
            }
        }

        public static void Run(float seconds) { for (int i = 0; i < Math.Round(seconds / Time.deltaTime); i++) Step(); }

        /// <summary>OnApplicationPause to every active behaviour.</summary>
        public static void Pause(bool pause) { foreach (MonoBehaviour b in Live()) Send(b, "OnApplicationPause", pause); }

        static MonoBehaviour[] Live() { return behaviours.Where(b => b.isActiveAndEnabled).ToArray(); }

        internal static void Try(Action a)
        {
            try { a(); }
            catch (Exception e)
            {
                if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
            }
        }

        internal static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
            return methods[(type, name)] = m;
        }

        /// <summary>Calls a message if the behaviour has it; an IEnumerator result runs as a coroutine.</summary>
        internal static void Send(MonoBehaviour b, string message, params object[] args)
        {
            MethodInfo m = Method(b.GetType(), message);
            if (m == null || b.destroyed) return;
            Try(() =>
            {
                object r = m.Invoke(b, m.GetParameters().Length == 0 ? null : args);
                if (r is IEnumerator e) StartCoroutine(b, e);
            });
        }

        internal static void Enable(MonoBehaviour b)
        {
            if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
            if (b.enabled && !b.enableSent && !b.destroyed && b.gameObject.activeInHierarchy) { b.enableSent = true; Send(b, "OnEnable"); }
        }
        internal static void Disable(MonoBehaviour b)
        {
            if (b.enableSent) { b.enableSent = false; Send(b, "OnDisable"); }
        }

        /// <summary>Sends Awake/OnEnable or OnDisable through a subtree whose activeInHierarchy changed.</summary>
        internal static void ActiveChanged(GameObject go, bool was)
        {
            if (go.asset || was == go.activeInHierarchy) return;
            Walk(go, was ? (Action<MonoBehaviour>)Disable : Enable, !was);
        }
        internal static void Walk(GameObject go, Action<MonoBehaviour> act, bool activeOnly)
        {
            if (activeOnly && !go.activeInHierarchy) return;
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray()) act(b);
            foreach (Transform child in go.transform.children.ToArray()) Walk(child.gameObject, act, activeOnly);
        }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            GameObject go = o as GameObject;
            if (go == null)
            {
                Component c = (Component)o;
                if (c is MonoBehaviour b) { Disable(b); if (b.awoken) Send(b, "OnDestroy"); behaviours.Remove(b); }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                return;
            }
            Walk(go, Disable, false);
            Walk(go, b => { if (b.awoken) Send(b, "OnDestroy"); }, false);
            MarkDestroyed(go);
            if (go.transform._parent != null) go.transform._parent.children.Remove(go.transform); else roots.Remove(go);
        }
        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components) { c.destroyed = true; if (c is MonoBehaviour b) behaviours.Remove(b); }
            foreach (Transform child in go.transform.children) MarkDestroyed(child.gameObject);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void StepCoroutine(Coroutine c)
        {
            if (c.done) return;
            if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { Finish(c); return; }
            if (c.waitFor is Coroutine inner && !inner.done) return;
            if (Time.time < c.resumeAt - 1e-4f) return;
            Advance(c);
        }

        static void Advance(Coroutine c)
        {
            c.waitFor = null;
            while (c.stack.Count > 0)
            {
                IEnumerator e = c.stack.Peek();
                bool more = false;
                Try(() => more = e.MoveNext());
                if (!more) { c.stack.Pop(); continue; }
                object y = e.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                if (y is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
                if (y is Coroutine) c.waitFor = y;
                return;
            }
            Finish(c);
        }
        static void Finish(Coroutine c) { c.done = true; coroutines.Remove(c); }
    }

    public static class Time
    {
        /// <summary>
        /// A constant frame time in this stub, unlike Unity, where deltaTime is measured again for
        /// each frame.
        /// </summary>
        public const float deltaTime = 1f / 30f;
        public static float time;
    }

    /// <summary>
    /// Holds only these keys, and their numbers differ from Unity's KeyCode values (for example,
    /// Unity's A is 97, not 1).
    /// </summary>
    public enum KeyCode { None, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Escape, Space, Return }

    public static class Input
    {
        internal static HashSet<KeyCode> pressed = new HashSet<KeyCode>(), current = new HashSet<KeyCode>();
        /// <summary>Host: the key goes down and up within the next frame.</summary>
        public static void Press(KeyCode key) { pressed.Add(key); }
        public static bool GetKeyDown(KeyCode key) { return current.Contains(key); }
        /// <summary>
        /// Reports the key as up in the same frame it went down, unlike Unity, where the release is
        /// seen in a later frame than the press.
        /// </summary>
        public static bool GetKeyUp(KeyCode key) { return current.Contains(key); }
    }

    public static class Debug
    {
        public static void Log(object message) { Host.Print("[log] " + message); }
        public static void LogError(object message) { Host.Errors++; Host.Print("[error] " + message); }
    }

    public static class Application
    {
        static string assets;
        /// <summary>The Assets folder: found upward from the working folder or the program's.</summary>
        public static string dataPath
        {
            get
            {
                if (assets != null) return assets;
                foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
                    for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
                        if (Directory.Exists(Path.Combine(d.FullName, "Assets", "Resources"))) return assets = Path.Combine(d.FullName, "Assets");
                return assets = "Assets";
            }
        }
        public static void Quit() { Host.QuitRequested = true; }
        public static bool isEditor { get { return false; } } // the game runs as a device build
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>Reads the jar:file path of an Android build from Assets/StreamingAssets.</summary>
    public class WWW
    {
        public string text = "", error;
        public WWW(string url)
        {
            // Reads the file at once during construction, so text is ready straight away, unlike
            // Unity's WWW, which loads asynchronously and must be waited on.
            string file = url.Substring(url.IndexOf("!/assets/") + "!/assets/".Length);
            string path = Path.Combine(Application.dataPath, "StreamingAssets", file);
            if (File.Exists(path)) text = File.ReadAllText(path); else error = "not found: " + path;
        }
        public void Dispose() { text = null; }
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    /// <summary>
    /// Keeps neither bound, unlike Unity's RangeAttribute, which stores min and max for the
    /// Inspector.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Class)] public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Loads at the end of the frame from the builder the host registered.</summary>
        public static void LoadScene(string sceneName) { Host.sceneToLoad = sceneName; }
    }
}
