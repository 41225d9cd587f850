// Stands in for DOTween (DG.Tweening): tweens finish at once, the target takes its end value and the tween
// stops; a shake ends where it started.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public enum LoopType { Restart, Yoyo, Incremental }
    public enum Ease { Unset, Linear, InOutQuad, OutQuad }

    public abstract class Tween
    {
        public bool IsPlaying() => false;
        public void Kill(bool complete = false) { }
    }
    public class Tweener : Tween { }

    public static class TweenSettingsExtensions
    {
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween => t;
        public static T SetEase<T>(this T t, Ease ease) where T : Tween => t;
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween => t;
        public static T OnComplete<T>(this T t, Action action) where T : Tween { action?.Invoke(); return t; }
    }

    public static class DOTween
    {
        public static Tweener To(Core.DOGetter<int> getter, Core.DOSetter<int> setter, int endValue, float duration) { setter(endValue); return new Tweener(); }
        public static Tweener To(Core.DOGetter<float> getter, Core.DOSetter<float> setter, float endValue, float duration) { setter(endValue); return new Tweener(); }
        public static Tweener To(Core.DOGetter<Vector3> getter, Core.DOSetter<Vector3> setter, Vector3 endValue, float duration) { setter(endValue); return new Tweener(); }
        public static Tweener To(Core.DOSetter<float> setter, float startValue, float endValue, float duration) { setter(endValue); return new Tweener(); }
        public static Tweener Shake(Core.DOGetter<Vector3> getter, Core.DOSetter<Vector3> setter, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool ignoreZAxis = true, bool fadeOut = true)
        {
            setter(getter());
            return new Tweener();
        }
        public static int KillAll(bool complete = false) => 0;
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T value);
}
