// Stands in for the studio's MSLib tweens (MSLib.Tween, MSLib.TweenSettings): a value that runs from one number
// to another over the settings' duration along its curve.
using System;
using UnityEngine;

namespace MSLib
{
    [Serializable]
    public class TweenSettings
    {
        public float Duration = 1;
        public AnimationCurve Curve = AnimationCurve.Linear(0, 0, 1, 1);
    }

    [Serializable]
    public class Tween
    {
        public TweenSettings Settings;
        public float From, To, Time;
        public bool Playing;

        public static Tween CreateStopedTween(TweenSettings settings, float from, float to) => new Tween { Settings = settings, From = from, To = to };

        public float Value
        {
            get
            {
                var d = Settings?.Duration ?? 0;
                var t = d > 0 ? Mathf.Clamp01(Time / d) : 1;
                return Mathf.LerpUnclamped(From, To, Settings?.Curve != null ? Settings.Curve.Evaluate(t) : t);
            }
        }
        public void Reset() { Time = 0; Playing = false; }
        public void Play() => Playing = true;
        public void Update(float deltaTime) { if (Playing) Time += deltaTime; }
    }
}
