// Stands in for DOTween (DG.Tweening): a tween moves its value evenly from its start to its end over its duration,
// loops as set (restart or yoyo; -1 forever) and then stops, or is killed once the GameObject it is linked to is
// destroyed; the running tweens advance by Time.deltaTime each frame (Time.Step). A shake moves the value around its
// start, vibrato times a second, in a random direction that turns by about half a circle (± randomness degrees) each
// time, within the strength fading out to the start.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum LoopType { Restart, Yoyo }

    public class Tween
    {
        static readonly List<Tween> running = new List<Tween>();
        readonly float duration;
        /// <summary>Sets the value at progress p (0..1) of a loop.</summary>
        readonly Action<float> apply;
        float elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal GameObject link;

        internal Tween(float duration, Action<float> apply) { this.duration = duration; this.apply = apply; running.Add(this); }

        public bool IsPlaying() => running.Contains(this);

        /// <summary>Time.Step: advances every running tween by the frame's time.</summary>
        internal static void Update(float delta)
        {
            foreach (var t in running.ToArray())
            {
                if (t.link is not null && !t.link) { running.Remove(t); continue; }
                t.elapsed += delta;
                var loop = t.duration > 0 ? (int)(t.elapsed / t.duration) : int.MaxValue;
                var done = t.loops >= 0 && loop >= t.loops;
                if (done) loop = t.loops - 1;
                var p = done ? 1 : t.elapsed / t.duration - loop;
                t.apply(t.loopType == LoopType.Yoyo && loop % 2 == 1 ? 1 - p : p);
                if (done) running.Remove(t);
            }
        }
    }
    public class Tweener : Tween { internal Tweener(float duration, Action<float> apply) : base(duration, apply) { } }

    public static class TweenSettingsExtensions
    {
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }
        public static T SetLink<T>(this T t, GameObject gameObject) where T : Tween
        {
            t.link = gameObject;
            return t;
        }
    }

    public static class DOTween
    {
        public static Tweener To(Core.DOGetter<int> getter, Core.DOSetter<int> setter, int endValue, float duration)
        {
            var start = getter();
            return new Tweener(duration, p => setter((int)Math.Round(start + (endValue - start) * p)));
        }
        public static Tweener To(Core.DOSetter<float> setter, float startValue, float endValue, float duration) =>
            new Tweener(duration, p => setter(Mathf.Lerp(startValue, endValue, p)));
        public static Tweener Shake(Core.DOGetter<Vector3> getter, Core.DOSetter<Vector3> setter, float duration, Vector3 strength, int vibrato = 10, float randomness = 90)
        {
            var start = getter();
            var shakes = Math.Max(1, (int)Math.Round(duration * vibrato));
            var points = new Vector3[shakes + 1];
            var angle = UnityEngine.Random.Range(0, 360f);
            for (int i = 1; i < shakes; i++)
            {
                angle += 180 + UnityEngine.Random.Range(-randomness, randomness);
                var fade = 1 - i / (float)shakes;
                var a = angle * Mathf.Deg2Rad;
                points[i] = new Vector3(Mathf.Cos(a) * strength.x, Mathf.Sin(a) * strength.y) * fade;
            }
            return new Tweener(duration, p =>
            {
                var at = p * shakes;
                var i = Math.Min((int)at, shakes - 1);
                setter(start + Vector3.Lerp(points[i], points[i + 1], at - i));
            });
        }
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T value);
}
