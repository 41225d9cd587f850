/*
 * Converts in float math between 2D directions, angles and quaternions, and measures distances
 * between points, lines and segments. Every quaternion here uses only z and w, so angle, direction
 * and rotation each convert to one another through the angle.
 */
using UnityEngine;

/// <summary>
/// Float twin of Quantum.Retimed.Util.FPMathUtil for Unity space. Angles are in degrees unless the
/// name says Rad; rotations are about the z axis.
/// </summary>
public static class MathUtil {
  public static float Square(float x) {
    return x * x;
  }

  public static float Distance(float a, float b) {
    return a > b ? a - b : b - a;
  }

  public static float RadAngleFromDirection(Vector2 normal) {
    return Mathf.Atan2(normal.y, normal.x);
  }

  public static float AngleFromDirection(Vector2 normal) {
    return Mathf.Atan2(normal.y, normal.x) * Mathf.Rad2Deg;
  }

  public static Vector2 DirectionFromAngle(float angle) {
    var x = angle * Mathf.Deg2Rad;
    return new Vector2(Mathf.Cos(x), Mathf.Sin(x));
  }

  public static float AngleFromRotation(Quaternion rotation) {
    // A z rotation stores the half angle, so atan2(z, w) is half the angle and is doubled: z = w ≈
    // 0.707 gives 45, then 90 degrees.
    return Mathf.Atan2(rotation.z, rotation.w) * Mathf.Rad2Deg * 2;
  }

  public static Quaternion RotationFromAngle(float angle) {
    return RotationFromRadAngle(angle * Mathf.Deg2Rad);
  }

  public static Quaternion RotationFromRadAngle(float rad) {
    // Halved because a unit quaternion about z holds sin and cos of half the angle in z and w.
    var x = rad * 0.5f;
    return new Quaternion(0, 0, Mathf.Sin(x), Mathf.Cos(x));
  }

  public static Vector2 DirectionFromRotation(Quaternion rotation) {
    var x = Mathf.Atan2(rotation.z, rotation.w) * 2;
    return new Vector2(Mathf.Cos(x), Mathf.Sin(x));
  }

  public static Quaternion RotationFromDirection(Vector2 normal) {
    return RotationFromRadAngle(RadAngleFromDirection(normal));
  }

  public static Vector2 RadRotate(Vector2 vector, float rad) {
    float cs = Mathf.Cos(rad);
    float sn = Mathf.Sin(rad);
    return new Vector2(vector.x * cs - vector.y * sn, vector.x * sn + vector.y * cs);
  }

  /// <summary>
  /// The 2D cross product: its sign tells the side of the line through the first two points.
  /// </summary>
  public static float PointSideOfLine(Vector2 linePoint1, Vector2 linePoint2, Vector2 point) {
    // For the line (0,0) to (1,0) and the point (0,1) this gives 0·0 − 1·1 = −1, so points to the
    // left come out negative.
    return (point.x - linePoint1.x) * (linePoint2.y - linePoint1.y) - (point.y - linePoint1.y) * (linePoint2.x - linePoint1.x);
  }

  public static float DistancePointLineSegment(Vector2 a, Vector2 b, Vector2 p) {
    var lineSquaredLength = (a - b).sqrMagnitude;
    // A zero-length segment is a single point, and dividing by its squared length would fail.
    if (lineSquaredLength == 0)
      return (p - a).magnitude;
    // t is p's projection clamped to [0,1], so points past an end measure to that endpoint.
    var t = Mathf.Max(0, Mathf.Min(1, Vector2.Dot(p - a, b - a) / lineSquaredLength));
    return (p - (a + t * (b - a))).magnitude;
  }
}
