/*
 * Plain value struct of FP spawn and destruction times, a start position, a scalar direction and
 * an entity reference.
 */
using Photon.Deterministic;

namespace Quantum
{
    public struct BulletRippleFields
    {
        public FP SpawnTime;
        public FP DestructionTime;
        public FPVector2 StartPosition;
        public FP MovementDirection;
        public EntityRef SlowmotionCircle;
    }
}
