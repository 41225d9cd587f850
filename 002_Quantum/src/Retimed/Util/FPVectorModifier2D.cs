/*
 * Per-axis modifiers whose value depends on the sign of each component of the vector they act on;
 * the operators add, subtract, scale or divide that vector by the pair GetModifier picks.
 */
using System;
using Photon.Deterministic;

namespace Quantum.Retimed.Util
{
    [Serializable]
    public struct FPVectorModifier2D
    {
        public FP PositiveX;
        public FP NegativeX;
        public FP PositiveY;
        public FP NegativeY;


        public static FPVector2 GetModifier(FPVectorModifier2D m, FPVector2 v) {
            var r = new FPVector2();
            // Only a component above zero takes the positive field, so zero uses the negative one.
            r.X = v.X > 0 ? m.PositiveX : m.NegativeX;
            r.Y = v.Y > 0 ? m.PositiveY : m.NegativeY;
            return r;
        }
        public static FPVector2 operator +(FPVector2 v, FPVectorModifier2D m) {
            return v + GetModifier(m, v);
        }
        /// <summary>
        /// For v = (3, -2) with PositiveX 2 and NegativeY 5 the result is (6, -10).
        /// </summary>
        public static FPVector2 operator *(FPVector2 v, FPVectorModifier2D m) {
            return FPVector2.Scale(v, GetModifier(m, v));
        }
        public static FPVector2 operator -(FPVector2 v, FPVectorModifier2D m) {
            return v - GetModifier(m, v);
        }
        public static FPVector2 operator /(FPVector2 v, FPVectorModifier2D m) {
            var r = new FPVector2();
            var dividor = GetModifier(m, v);
            r.X = v.X / dividor.X;
            r.Y = v.Y / dividor.Y;
            return r;
        }
    }
}
