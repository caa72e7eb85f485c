// Replacement for DOTween (DG.Tweening), written from the game's calls: value, fill and path
// tweens that move by scaled time each frame, with OnUpdate/OnComplete, timeScale and loops.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
    public delegate void TweenCallback();

    public enum PathType { Linear, CatmullRom }

    public class Tween
    {
        public float timeScale = 1f;
        internal float duration, elapsed;
        internal int loops = 1, loopsDone;
        internal bool killed;
        internal UnityEngine.Object target;
        internal Action<float> apply;
        internal TweenCallback onUpdate, onComplete;

        internal void Advance(float dt)
        {
            if (killed) return;
            if (!ReferenceEquals(target, null) && target == null) { killed = true; return; }
            elapsed += dt * timeScale;
            bool done = elapsed >= duration;
            apply(duration <= 0 ? 1f : Mathf.Clamp01(elapsed / duration));
            onUpdate?.Invoke();
            if (!done) return;
            loopsDone++;
            if (loops < 0 || loopsDone < loops) { elapsed -= Mathf.Max(duration, 1e-4f) * Mathf.Floor(elapsed / Mathf.Max(duration, 1e-4f)); return; }
            killed = true;
            onComplete?.Invoke();
        }

        internal void Restart()
        {
            elapsed = 0;
            loopsDone = 0;
            if (killed) { killed = false; DOTween.tweens.Add(this); }
            apply(0f);
        }
    }

    public class Tweener : Tween { }

    public static class TweenSettingsExtensions
    {
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate += action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete += action; return t; }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float start = getter();
            return Add(new Tweener(), duration, null, p => setter(start + (endValue - start) * p));
        }

        internal static T Add<T>(T t, float duration, UnityEngine.Object target, Action<float> apply) where T : Tween
        {
            t.duration = duration;
            t.target = target;
            t.apply = apply;
            tweens.Add(t);
            return t;
        }

        internal static void Step(float dt)
        {
            foreach (Tween t in tweens.ToArray()) t.Advance(dt);
            tweens.RemoveAll(t => t.killed);
        }

        internal static void KillAll() { tweens.Clear(); }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            float start = target.fillAmount;
            return DOTween.Add(new Tweener(), duration, target, p => target.fillAmount = start + (endValue - start) * p);
        }

        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear)
        {
            Vector3[] points = new[] { target.position }.Concat(path).ToArray();
            return DOTween.Add(new Tweener(), duration, target, p => target.position = Path.Evaluate(points, p, pathType));
        }
    }

    static class Path
    {
        /// <summary>Position at fraction p of a path through the points, each segment an equal share.</summary>
        internal static Vector3 Evaluate(Vector3[] pts, float p, PathType type)
        {
            if (pts.Length == 1) return pts[0];
            float f = Mathf.Clamp01(p) * (pts.Length - 1);
            int i = Mathf.Min((int)f, pts.Length - 2);
            float t = f - i;
            if (type == PathType.Linear) return Vector3.Lerp(pts[i], pts[i + 1], t);
            Vector3 p0 = pts[Mathf.Max(i - 1, 0)], p1 = pts[i], p2 = pts[i + 1], p3 = pts[Mathf.Min(i + 2, pts.Length - 1)];
            float t2 = t * t, t3 = t2 * t;
            return (p1 * 2f + (p2 - p0) * t + (p0 * 2f - p1 * 5f + p2 * 4f - p3) * t2 + (p1 * 3f - p0 - p2 * 3f + p3) * t3) * 0.5f;
        }
    }

    /// <summary>A path set in the inspector; its tween runs from the object's start.</summary>
    public class DOTweenPath : MonoBehaviour
    {
        public float duration = 1f;
        public int loops = 1;
        public PathType pathType = PathType.CatmullRom;
        public List<Vector3> wps = new List<Vector3>();
        public Tween tween;

        void Start()
        {
            tween = transform.DOPath(wps.ToArray(), duration, pathType);
            tween.loops = loops;
        }

        public void DORestart() { tween.Restart(); }
    }
}
