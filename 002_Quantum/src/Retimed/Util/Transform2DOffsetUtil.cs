/*
 * Interpolates Transform2DOffset values, the bone poses used by the animation settings, and turns
 * them into a Transform2D with the same position and rotation.
 */
using System;
using Photon.Deterministic;

namespace Quantum.Retimed.Util {
    [Serializable]
    public static class Transform2DOffsetUtil {
        /// <summary>
        /// Position is interpolated linearly. Rotation goes through LerpRadiansUnclamped so the angle
        /// turns the short way around; neither is clamped, so a t outside 0..1 extrapolates both.
        /// </summary>
        public static Transform2DOffset LerpUnclamped(Transform2DOffset start, Transform2DOffset end, FP t) {
            var lerped = new Transform2DOffset() {
                Position = start.Position + (end.Position - start.Position) * t,
                Rotation = LerpRadiansUnclamped(start.Rotation, end.Rotation, t)
            };
            return lerped;
        }
        
        
        
        public static FP LerpRadiansUnclamped(FP a, FP b, FP t) {
        var delta = b.RawValue - a.RawValue;
        // Works on raw fixed-point values with 16 fraction bits: masking the low 16 bits floors
        // delta divided by two pi, so subtracting that many turns leaves delta in about [0, 2pi),
        // and a value above pi then drops a turn into (-pi, pi].
        long value = delta - ((((delta << 16) / FP.PiTimes2.RawValue) & ~0xFFFF) * FP.PiTimes2.RawValue >> 16);
        if (value > FP.Pi.RawValue)
            value -= FP.PiTimes2.RawValue;
        // With a 0.1, b 6.2 and t 0.5, delta 6.1 wraps to about -0.18, so the result is about 0.01
        // instead of 3.15.
        return new FP { RawValue = a.RawValue + ((value * t.RawValue) >> 16) };
    }
        
        
        public static Transform2D ToTransform2D(Transform2DOffset transform2DOffset) {
            var transform = new Transform2D() {
                Position = transform2DOffset.Position,
                Rotation = transform2DOffset.Rotation
            };
            return transform;
        }
    }
}
