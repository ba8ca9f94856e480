// Stand-in for Unity's UI package (Graphic, Image, Text, Button, mesh effects) and UnityEvent, written from the
// game's calls. Nothing is rendered: the start prints the UI as text.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T>(T arg);

    /// <summary>A persistent call as the inspector wiring holds it: target, method, optional object argument.</summary>
    public class PersistentCall { public Object target; public string method; public Object arg; }

    public abstract class UnityEventBase
    {
        internal List<PersistentCall> calls = new List<PersistentCall>();
        protected void InvokePersistent()
        {
            foreach (PersistentCall c in calls.ToArray())
            {
                MethodInfo m = Host.Method(c.target.GetType(), c.method);
                m.Invoke(c.target, m.GetParameters().Length == 0 ? null : new object[] { c.arg });
            }
        }
    }

    public class UnityEvent : UnityEventBase
    {
        List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction a) { listeners.Add(a); }
        public void RemoveListener(UnityAction a) { listeners.Remove(a); }
        public void Invoke() { InvokePersistent(); foreach (UnityAction a in listeners.ToArray()) a(); }
    }

    public class UnityEvent<T> : UnityEventBase
    {
        List<UnityAction<T>> listeners = new List<UnityAction<T>>();
        public void AddListener(UnityAction<T> a) { listeners.Add(a); }
        public void RemoveListener(UnityAction<T> a) { listeners.Remove(a); }
        public void Invoke(T arg) { InvokePersistent(); foreach (UnityAction<T> a in listeners.ToArray()) a(arg); }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour { public Color color = Color.white; }

    public class Image : Graphic
    {
        public Sprite sprite;
        [SerializeField] float m_FillAmount = 1;
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
        /// <summary>
        /// The body is empty, so the RectTransform keeps its size, whereas Unity resizes it to the
        /// sprite's pixel size.
        /// </summary>
        public void SetNativeSize() { }
    }

    public struct UIVertex { public Vector3 position; }

    public class VertexHelper
    {
        List<UIVertex> verts = new List<UIVertex>();
        List<int> indices = new List<int>();
        public int currentVertCount { get { return verts.Count; } }
        public void AddVert(UIVertex v) { verts.Add(v); }
        public void AddTriangle(int a, int b, int c) { indices.Add(a); indices.Add(b); indices.Add(c); }
        public void PopulateUIVertex(ref UIVertex v, int i) { v = verts[i]; }
        public void SetUIVertex(UIVertex v, int i) { verts[i] = v; }
        public void GetUIVertexStream(List<UIVertex> stream) { stream.Clear(); stream.AddRange(indices.Select(i => verts[i])); }
    }

    public abstract class BaseMeshEffect : MonoBehaviour
    {
        public bool IsActive() { return isActiveAndEnabled; }
        public abstract void ModifyMesh(VertexHelper vh);
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;

        /// <summary>Lays one quad per character (newlines included) and runs the mesh effects of this object,
        /// as Unity's rebuild does.</summary>
        public VertexHelper Draw()
        {
            VertexHelper vh = new VertexHelper();
            int x = 0, y = 0;
            foreach (char ch in text)
            {
                int n = vh.currentVertCount;
                foreach (Vector2 corner in new[] { new Vector2(0, 1), new Vector2(1, 1), new Vector2(1, 0), new Vector2(0, 0) })
                    vh.AddVert(new UIVertex { position = new Vector3((x + corner.x) * fontSize, (y + corner.y) * fontSize, 0) });
                vh.AddTriangle(n, n + 1, n + 2);
                vh.AddTriangle(n + 2, n + 3, n);
                if (ch == '\n') { x = 0; y--; } else x++;
            }
            foreach (BaseMeshEffect e in GetComponents<BaseMeshEffect>()) e.ModifyMesh(vh);
            return vh;
        }
        T[] GetComponents<T>() { return gameObject.components.OfType<T>().ToArray(); }
    }

    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>Host: a click does nothing while the Button is disabled or its object inactive.</summary>
        public bool Click()
        {
            if (!isActiveAndEnabled) return false;
            Host.Try(onClick.Invoke);
            return true;
        }
    }
}
