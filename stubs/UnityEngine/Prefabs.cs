// Stand-in for Unity's Resources and Instantiate: prefab views are JSON trees under Assets/Resources
// (see README), art is blank, and Instantiate clones serialized fields the way Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using LitJson;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Sprite : Object { }
    public class AudioClip : Object { public float length; }

    public static class Resources
    {
        internal static Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            if (cache.TryGetValue(path, out Object o)) return o;
            string file = Path.Combine(Application.dataPath, "Resources", path);
            if (File.Exists(file + ".json")) o = Prefabs.Read(JsonMapper.ToObject(File.ReadAllText(file + ".json")), path);
            else if (File.Exists(file + ".png")) o = new Sprite { name = Path.GetFileName(path) };
            else if (File.Exists(file + ".wav")) o = new AudioClip { name = Path.GetFileName(path), length = (new FileInfo(file + ".wav").Length - 44) / 16000f };
            else return null;
            return cache[path] = o;
        }
        public static T Load<T>(string path) where T : Object { return Load(path) as T; }
        /// <summary>
        /// The body is empty and the call returns void, whereas Unity's call returns an
        /// AsyncOperation and unloads unreferenced assets; in this stub the cache keeps every
        /// loaded asset.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }

    static class Prefabs
    {
        static Type TypeNamed(string name)
        {
            return typeof(Prefabs).Assembly.GetTypes().First(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
        }

        internal static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.Attributes.HasFlag(FieldAttributes.NotSerialized) && !f.IsInitOnly) yield return f;
        }

        /// <summary>Builds the scene-less asset of a prefab view: objects first, then field values.</summary>
        internal static GameObject Read(JsonData json, string path)
        {
            List<(Component, JsonData)> pending = new List<(Component, JsonData)>();
            GameObject root = Build(json, null, pending);
            foreach ((Component c, JsonData data) in pending)
                foreach (string key in data.Keys)
                {
                    if (key == "t") continue;
                    FieldInfo f = Fields(c.GetType()).FirstOrDefault(x => x.Name == key);
                    PropertyInfo p = f == null ? c.GetType().GetProperty(key) : null;
                    if (f == null && p == null) throw new Exception(path + ": no field " + key + " on " + c.GetType().Name);
                    Type type = f != null ? f.FieldType : p.PropertyType;
                    object value = Convert(data[key], type, root, f != null ? f.GetValue(c) : null);
                    if (f != null) f.SetValue(c, value); else p.SetValue(c, value);
                }
            return root;
        }

        static GameObject Build(JsonData json, Transform parent, List<(Component, JsonData)> pending)
        {
            JsonData d = json;
            GameObject go = new GameObject((string)json["name"], true);
            if (d.ContainsKey("tag")) go.tag = (string)json["tag"];
            if (d.ContainsKey("active")) go.activeFlag = (bool)json["active"];
            if (parent != null) { go.transform._parent = parent; parent.children.Add(go.transform); }
            if (d.ContainsKey("p")) go.transform.localPosition = (Vector3)Convert(json["p"], typeof(Vector3), null, null);
            if (d.ContainsKey("r")) go.transform.localRotation = Quaternion.Euler((Vector3)Convert(json["r"], typeof(Vector3), null, null));
            if (d.ContainsKey("s")) go.transform.localScale = (Vector3)Convert(json["s"], typeof(Vector3), null, null);
            if (d.ContainsKey("c"))
                foreach (JsonData c in json["c"]) pending.Add((go.AddComponent(TypeNamed((string)c["t"])), c));
            if (d.ContainsKey("ch"))
                foreach (JsonData child in json["ch"]) Build(child, go.transform, pending);
            return go;
        }

        static float F(JsonData j) { return j.IsString ? float.Parse((string)j) : (float)(double)(j.IsInt ? (int)j : j.IsLong ? (long)j : (double)j); }

        static Transform Path(GameObject root, string path)
        {
            Transform t = root.transform;
            foreach (string part in path.Split('/', StringSplitOptions.RemoveEmptyEntries))
            {
                t = t.Find(part);
                if (t == null) throw new Exception("no object " + path + " in " + root.name);
            }
            return t;
        }

        static object Convert(JsonData j, Type type, GameObject root, object existing)
        {
            if (type == typeof(string)) return (string)j;
            if (type == typeof(bool)) return (bool)j;
            if (type == typeof(int)) return (int)F(j);
            if (type == typeof(float)) return F(j);
            if (type == typeof(double)) return (double)F(j);
            if (type.IsEnum) return Enum.Parse(type, (string)j);
            if (type == typeof(Vector3)) return new Vector3(F(j[0]), F(j[1]), j.Count > 2 ? F(j[2]) : 0);
            if (type == typeof(Vector2)) return new Vector2(F(j[0]), F(j[1]));
            if (type == typeof(Color)) return new Color(F(j[0]), F(j[1]), F(j[2]), j.Count > 3 ? F(j[3]) : 1);
            if (type == typeof(Sprite) || type == typeof(AudioClip)) return Resources.Load((string)j);
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                string path = (string)j;
                if (path.StartsWith("Prefab/")) return Resources.Load(path);
                Transform t = Path(root, path);
                return type == typeof(GameObject) ? t.gameObject : (object)t.GetComponent(type);
            }
            if (type.IsArray)
            {
                Array a = Array.CreateInstance(type.GetElementType(), j.Count);
                for (int i = 0; i < j.Count; i++) a.SetValue(Convert(j[i], type.GetElementType(), root, null), i);
                return a;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (JsonData e in j) list.Add(Convert(e, type.GetGenericArguments()[0], root, null));
                return list;
            }
            object obj = existing ?? Activator.CreateInstance(type);
            if (obj is UnityEventBase ev)
            {
                foreach (JsonData call in j["calls"])
                {
                    Transform target = Path(root, (string)call["target"]);
                    ev.calls.Add(new PersistentCall
                    {
                        target = target.GetComponent(TypeNamed((string)call["t"])),
                        method = (string)call["m"],
                        arg = call.ContainsKey("arg") ? Path(root, (string)call["arg"]).gameObject : null
                    });
                }
                return obj;
            }
            foreach (string key in j.Keys)
            {
                FieldInfo f = type.GetField(key);
                f.SetValue(obj, Convert(j[key], f.FieldType, root, null));
            }
            return obj;
        }

        /// <summary>Instantiate: new components (initialisers run), serialized fields copied, references into the
        /// copied tree pointed at the copies, then the clone joins the scene and wakes.</summary>
        internal static Object Clone(Object original, Transform parent, bool world, Vector3? position, Quaternion? rotation)
        {
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(src, map);
            foreach (KeyValuePair<Object, Object> pair in map.ToArray())
                if (pair.Key is Component c)
                    foreach (FieldInfo f in Fields(c.GetType()))
                        f.SetValue(pair.Value, CopyValue(f.GetValue(c), map));
            copy.name = src.name + "(Clone)";
            copy.transform._parent = parent;
            if (parent != null) parent.children.Add(copy.transform); else Host.roots.Add(copy);
            if (world)
            {
                copy.transform.position = position.Value;
                copy.transform.rotation = rotation.Value;
            }
            Host.Walk(copy, b => Host.behaviours.Add(b), false);
            Host.Walk(copy, Host.Enable, true);
            return map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.name, true) { tag = src.tag, activeFlag = src.activeFlag };
            go.asset = false;
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (Component c in src.components)
                if (!(c is Transform))
                {
                    Component n = (Component)Activator.CreateInstance(c.GetType());
                    n.gameObject = go;
                    go.components.Add(n);
                    map[c] = n;
                }
            foreach (Transform child in src.transform.children)
            {
                GameObject cc = CopyTree(child.gameObject, map);
                cc.transform._parent = go.transform;
                go.transform.children.Add(cc.transform);
            }
            return go;
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            // A null array, list or serializable-class field stays null in the copy, whereas
            // Unity's serializer fills such fields with empty instances.
            if (v == null || v is string || v.GetType().IsValueType) return v;
            if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            if (v is Array a)
            {
                Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map), i);
                return n;
            }
            if (v is IList list && v.GetType().IsGenericType)
            {
                IList n = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in list) n.Add(CopyValue(e, map));
                return n;
            }
            if (v is UnityEventBase ev)
            {
                UnityEventBase n = (UnityEventBase)Activator.CreateInstance(v.GetType());
                foreach (PersistentCall call in ev.calls)
                    n.calls.Add(new PersistentCall { target = (Object)CopyValue(call.target, map), method = call.method, arg = (Object)CopyValue(call.arg, map) });
                return n;
            }
            if (v.GetType().IsDefined(typeof(SerializableAttribute), false))
            {
                object n = Activator.CreateInstance(v.GetType());
                // Only public fields of a serializable nested class are copied here, whereas Unity
                // also copies its private fields marked with SerializeField.
                foreach (FieldInfo f in v.GetType().GetFields()) f.SetValue(n, CopyValue(f.GetValue(v), map));
                return n;
            }
            return v;
        }
    }
}
