// Stand-in for Unity's physics, audio, camera, canvas, video and saved preferences, written from the game's
// calls: plain, but it runs the game's code the way Unity does.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// A plain data field in this stub: nothing reads velocity to move the object, unlike Unity,
    /// where the physics engine moves a Rigidbody by its velocity each physics step.
    /// </summary>
    public class Rigidbody : Component { public Vector3 velocity; }

    public class Collider : Behaviour
    {
        public bool isTrigger;
        public Rigidbody attachedRigidbody
        {
            get { for (Transform t = transform; t != null; t = t.parent) { Rigidbody r = t.GetComponent<Rigidbody>(); if (r) return r; } return null; }
        }
        internal virtual (Vector3 min, Vector3 max) Bounds() { return (transform.position, transform.position); }
        protected Vector3 Scaled(Vector3 v) { Vector3 s = transform.lossyScale; return new Vector3(Mathf.Abs(v.x * s.x), Mathf.Abs(v.y * s.y), Mathf.Abs(v.z * s.z)); }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
        internal override (Vector3 min, Vector3 max) Bounds()
        {
            Vector3 c = transform.position + Scaled(center), h = Scaled(size) / 2;
            return (c - h, c + h);
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        internal Vector3 Centre { get { return transform.position + Scaled(center); } }
        internal float Radius { get { Vector3 s = Scaled(Vector3.one); return radius * Mathf.Max(s.x, Mathf.Max(s.y, s.z)); } }
    }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    /// <summary>Each frame every overlapping pair with a Rigidbody on at least one side (and not the same one) gets
    /// trigger or collision messages on each collider's own object.</summary>
    public static class Physics
    {
        internal static HashSet<(Collider, Collider)> pairs = new HashSet<(Collider, Collider)>();

        internal static void Step()
        {
            Collider[] all = Host.Roots.SelectMany(r => r.GetComponentsInChildren<Collider>()).Where(c => c.enabled).ToArray();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Length; i++)
                for (int j = i + 1; j < all.Length; j++)
                {
                    Collider a = all[i], b = all[j];
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if ((ra == null && rb == null) || ra == rb || !Overlap(a, b)) continue;
                    (Collider, Collider) key = pairs.Contains((b, a)) ? (b, a) : (a, b);
                    now.Add(key);
                    Send(key, pairs.Contains(key) ? "Stay" : "Enter");
                }
            foreach ((Collider, Collider) gone in pairs.Where(p => !now.Contains(p)).ToArray())
                if (gone.Item1.isActiveAndEnabled && gone.Item2.isActiveAndEnabled) Send(gone, "Exit");
            pairs = now;
        }

        static void Send((Collider a, Collider b) p, string phase)
        {
            bool trigger = p.a.isTrigger || p.b.isTrigger;
            // Trigger pairs never get a Stay message here, unlike Unity, which sends OnTriggerStay
            // on every physics step while the pair overlaps.
            if (trigger && phase == "Stay") return;
            foreach ((Collider self, Collider other) in new[] { (p.a, p.b), (p.b, p.a) })
                foreach (MonoBehaviour mb in self.gameObject.components.OfType<MonoBehaviour>().ToArray())
                    if (mb.isActiveAndEnabled && other.isActiveAndEnabled)
                        Host.Send(mb, (trigger ? "OnTrigger" : "OnCollision") + phase, trigger ? (object)other : new Collision { collider = other });
        }

        static bool Overlap(Collider a, Collider b)
        {
            if (a is SphereCollider sa && b is SphereCollider sb) return Vector3.Distance(sa.Centre, sb.Centre) < sa.Radius + sb.Radius;
            if (a is SphereCollider s1) return SphereBox(s1, b);
            if (b is SphereCollider s2) return SphereBox(s2, a);
            var (amin, amax) = a.Bounds();
            var (bmin, bmax) = b.Bounds();
            return amin.x < bmax.x && bmin.x < amax.x && amin.y <= bmax.y && bmin.y <= amax.y && amin.z < bmax.z && bmin.z < amax.z;
        }
        static bool SphereBox(SphereCollider s, Collider box)
        {
            var (min, max) = box.Bounds();
            Vector3 c = s.Centre;
            Vector3 p = new Vector3(Mathf.Clamp(c.x, min.x, max.x), Mathf.Clamp(c.y, min.y, max.y), Mathf.Clamp(c.z, min.z, max.z));
            return Vector3.Distance(p, c) < s.Radius;
        }
    }

    public class AudioSource : MonoBehaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop, playOnAwake = true;
        public bool isPlaying;
        /// <summary>Stand-in only: the one-shot clips played so far.</summary>
        public List<AudioClip> shots = new List<AudioClip>();
        void Awake() { if (playOnAwake && clip != null) Play(); }
        /// <summary>
        /// Only flags the source as playing, and the flag stays set, unlike Unity, where isPlaying
        /// turns false once a clip that does not loop has finished.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Pause() { isPlaying = false; }
        public void PlayOneShot(AudioClip c) { shots.Add(c); }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public static Camera main
        {
            get { return Host.Roots.SelectMany(r => r.GetComponentsInChildren<Camera>()).FirstOrDefault(c => c.enabled && c.tag == "MainCamera"); }
        }
        /// <summary>Top-down: world x,z around the camera, orthographicSize units to half the screen height.</summary>
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            float k = Screen.height / 2f / orthographicSize;
            // Assumes a camera looking straight down with a fixed scale, ignoring its rotation and
            // projection, unlike Unity, which projects through the camera's real view and
            // projection.
            return new Vector3(Screen.width / 2f + (p.x - c.x) * k, Screen.height / 2f + (p.z - c.z) * k, c.y - p.y);
        }
    }

    public class Canvas : Behaviour { public Camera worldCamera; }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 720 by 1280 in this stub, unlike Unity, which reports the size of the actual
        /// screen or window.
        /// </summary>
        public static int width = 720, height = 1280;
    }

    public static class RectTransformUtility
    {
        /// <summary>The screen centre is the rectangle's origin.</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            // Ignores the rectangle and the camera and always returns true, unlike Unity, which
            // maps the point into the rectangle's own space through the camera.
            localPoint = new Vector2(screenPoint.x - Screen.width / 2f, screenPoint.y - Screen.height / 2f);
            return true;
        }
    }

    /// <summary>In memory; the start may load and save them in a file.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values = new Dictionary<string, object>();
        public static IEnumerable<KeyValuePair<string, object>> All { get { return values.OrderBy(v => v.Key, StringComparer.Ordinal); } }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteAll() { values.Clear(); }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0) { return values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }

        /// <summary>Lines of type, key and value, tab separated.</summary>
        public static void LoadFile(string path)
        {
            if (!File.Exists(path)) return;
            foreach (string[] p in File.ReadAllLines(path).Select(l => l.Split('\t')).Where(p => p.Length == 3))
                values[p[1]] = p[0] == "int" ? int.Parse(p[2]) : p[0] == "float" ? float.Parse(p[2], CultureInfo.InvariantCulture) : (object)p[2];
        }
        public static void SaveFile(string path)
        {
            File.WriteAllLines(path, All.Select(v => (v.Value is int ? "int" : v.Value is float ? "float" : "string") + "\t" + v.Key + "\t" + System.Convert.ToString(v.Value, CultureInfo.InvariantCulture)));
        }
    }
}

namespace UnityEngine.Video
{
    [Serializable]
    public class VideoClip { public double length; }

    /// <summary>Plays its clip's length, then raises loopPointReached.</summary>
    public class VideoPlayer : MonoBehaviour
    {
        public delegate void EventHandler(VideoPlayer source);
        public VideoClip clip;
        public event EventHandler loopPointReached;
        float played;
        void Update()
        {
            if (clip == null || played > clip.length) return;
            played += Time.deltaTime;
            // Setting played to float.MaxValue makes the event fire once per clip, unlike Unity,
            // which raises loopPointReached again each time a looping video wraps.
            if (played >= clip.length - 1e-4) { played = float.MaxValue; loopPointReached?.Invoke(this); }
        }
    }
}
