/*
 * Holds the raycast origin points and offsets for a 2D character, and defines direction flags that
 * can be combined bitwise.
 */
using Photon.Deterministic;
using System;

namespace Quantum.Retimed.Systems
{
    internal struct CharacterRaycastOrigins
    {
        public FPVector2 Bottom;
        public FPVector2 Left;

        public FP HorizontalOffset;
        public FP VerticalOffset;

        public FPVector2 Center;

        public FPVector2 BottomRight;
        public FPVector2 BottomLeft;
    }

    /// <summary>
    /// Each direction has its own bit, so Right | Down gives 9 and can be tested with HasFlag.
    /// </summary>
    [Flags]
    public enum Constraint
    {
        Right = 1,
        Left = 1 << 1,
        Up = 1 << 2,
        Down = 1 << 3
    }
}
