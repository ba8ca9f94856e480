// Stand-in for the DOTween tweening plug-in (DG.Tweening): only what the game's scripts call.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace DG.Tweening
{
    public enum Ease { Linear }
    public enum LoopType { Restart, Yoyo }
    public delegate void TweenCallback();
    public delegate T DOGetter<T>();
    public delegate void DOSetter<T>(T x);

    // Starts at once and advances linearly every frame (eases are ignored); dies without
    // completing when its target is destroyed.
    public class Tween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static Tween() { Host.Tick += Step; }

        readonly UnityEngine.Object target;
        readonly Action<float> apply;
        readonly float duration;
        float time;
        int loops = 1;
        LoopType loopType;
        TweenCallback onComplete;

        internal Tween(UnityEngine.Object target, float duration, Action<float> apply)
        {
            this.target = target; this.duration = duration; this.apply = apply;
            tweens.Add(this);
        }

        /// <summary>
        /// The ease is ignored and every tween moves linearly here, unlike DOTween, which eases
        /// with OutQuad unless told otherwise.
        /// </summary>
        public Tween SetEase(Ease ease) { return this; }
        /// <summary>
        /// In DOTween, loops of -1 repeat endlessly, but here such a tween jumps to its end value
        /// and completes on its first frame.
        /// </summary>
        public Tween SetLoops(int loops, LoopType loopType) { this.loops = loops; this.loopType = loopType; return this; }
        public Tween OnComplete(TweenCallback action) { onComplete = action; return this; }
        public Tween Play() { return this; }

        static void Step()
        {
            foreach (Tween t in tweens.ToArray()) t.Advance();
        }

        void Advance()
        {
            if ((object)target != null && target == null) { tweens.Remove(this); return; }
            time += Time.deltaTime;
            bool done = time >= duration * loops - 1e-4f;
            int i = done ? loops - 1 : (int)(time / duration);
            float f = done ? 1 : time / duration - i;
            apply(loopType == LoopType.Yoyo && i % 2 == 1 ? 1 - f : f);
            if (!done) return;
            tweens.Remove(this);
            if (onComplete != null) onComplete();
        }
    }

    public static class DOTween
    {
        public static Tween To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float from = getter();
            return new Tween(null, duration, f => setter(from + (endValue - from) * f));
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = target.localScale;
            return new Tween(target, duration, f => target.localScale = from + (endValue - from) * f);
        }

        public static Tween DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            float from = target.localPosition.y;
            return new Tween(target, duration, f =>
            {
                Vector3 p = target.localPosition;
                p.y = from + (endValue - from) * f;
                if (snapping) p.y = (float)Math.Round(p.y);
                target.localPosition = p;
            });
        }
    }

    // A path drawn in the editor: DOPlay moves the object from where it is through the local
    // waypoints at an even speed, then raises onComplete.
    public class DOTweenPath : MonoBehaviour
    {
        public List<Vector3> wps = new List<Vector3>();
        public float duration = 1;
        public UnityEvent onComplete = new UnityEvent();

        public void DOPlay()
        {
            var pts = new List<Vector3> { transform.localPosition };
            pts.AddRange(wps);
            float[] len = new float[pts.Count];
            for (int i = 1; i < pts.Count; i++) len[i] = len[i - 1] + Vector3.Distance(pts[i], pts[i - 1]);
            new Tween(transform, duration, f =>
            {
                float at = f * len[len.Length - 1];
                int i = 1;
                while (i < pts.Count - 1 && len[i] < at) i++;
                float seg = len[i] - len[i - 1];
                float k = seg > 0 ? (at - len[i - 1]) / seg : 1;
                transform.localPosition = pts[i - 1] + (pts[i] - pts[i - 1]) * k;
            }).OnComplete(() => onComplete.Invoke());
        }
    }
}
