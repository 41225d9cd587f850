/*
 * Converts points, directions and angles between a Transform2D's local space and world space.
 * Points are rotated by the transform's Rotation in radians and then offset by its Position, and
 * the inverse methods undo these steps in reverse order. Directions take the rotation only, and
 * the FP overloads just add or subtract the angle without wrapping it.
 */
using Photon.Deterministic;

namespace Quantum.Retimed.Util
{
    public static class Transform2DExtensions
    {
        public static FPVector2 TransformPoint(this Transform2D transform, FPVector2 point) {
            if (transform.Rotation != 0) point = FPMathUtil.RadRotate(point, transform.Rotation);
            point += transform.Position;
            return point;
        }
        public static FPVector2 InverseTransformPoint(this Transform2D transform, FPVector2 point) {
            // Subtracting Position before rotating back undoes TransformPoint, which rotated first
            // and translated second; in the other order the offset would be rotated as well.
            point -= transform.Position;
            if (transform.Rotation != 0) point = FPMathUtil.RadRotate(point, -transform.Rotation);
            return point;
        }
        public static FPVector2 TransformDirection(this Transform2D transform, FPVector2 direction) {
            if (transform.Rotation != 0) direction = FPMathUtil.RadRotate(direction, transform.Rotation);
            return direction;
        }
        public static FPVector2 InverseTransformDirection(this Transform2D transform, FPVector2 direction) {
            if (transform.Rotation != 0) direction = FPMathUtil.RadRotate(direction, -transform.Rotation);
            return direction;
        }
        public static FP TransformDirection(this Transform2D transform, FP rotation) {
            rotation += transform.Rotation;
            return rotation;
        }
        public static FP InverseTransformDirection(this Transform2D transform, FP rotation) {
            rotation -= transform.Rotation;
            return rotation;
        }
        
    }
}
