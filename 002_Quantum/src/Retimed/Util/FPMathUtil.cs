/*
 * Deterministic fixed-point helpers built on Photon's FP types for 2D angle, direction and
 * rotation conversions, vector rotation, interpolation and remapping, bit counting, swaps, clamps
 * and smoothing. Angles are degrees unless the method name starts with Rad, and Z-axis quaternions
 * store half the angle. Every method is stateless except the SmoothDamp overloads, which carry
 * velocity through a ref argument the caller must keep between frames. The vector SmoothDamp
 * overloads run the scalar one on each component independently. GetMinAxisDistance also issues a
 * Draw.Line call on every use.
 */
using Photon.Deterministic;

namespace Quantum.Retimed.Util {
  public static class FPMathUtil {
    /// <summary>
    /// Coefficients of the rational approximation 1/(1 + x + 0.48x² + 0.235x³) of e^(-x) used by
    /// SmoothDamp. 0.50 - 0.02 gives 0.48, and 235 * 10^-3 gives 0.235.
    /// </summary>
    public static readonly FP                    _0_48 = FP._0_50 - FP._0_02;
    public static readonly FP                   _0_235 = 235 * FP.EN3;
    /// <summary>
    /// Returns true when the value was already equal, meaning nothing changed. The target is
    /// written in either case.
    /// </summary>
    public static          bool Assign(ref int target, int value) {
      bool result = (target == value);
      target = value;
      return result;
    }

    /// <summary>
    /// Atan2 takes Y first, so the angle is measured counterclockwise from +X, in radians.
    /// </summary>
    public static FP RadAngleFromDirection(FPVector2 normal) {
      return FPMath.Atan2(normal.Y, normal.X);
    }

    public static FP AngleFromDirection(FPVector2 normal) {
      return FPMath.Atan2(normal.Y, normal.X) * FP.Rad2Deg;
    }

    public static FPVector2 DirectionFromRadAngle(FP rad) {
      FPVector2 result = new FPVector2(FPMath.Cos(rad), FPMath.Sin(rad));
      return result;
    }

    public static FPVector2 DirectionFromAngle(FP angle) {
      FP x = angle * FP.Deg2Rad;
      FPVector2 result = new FPVector2(FPMath.Cos(x), FPMath.Sin(x));
      return result;
    }

    /// <summary>
    /// Works only for rotations about Z, which have the form (0, 0, sin(θ/2), cos(θ/2)). Atan2(z,
    /// w) yields θ/2, so it is doubled. Example: 90° is stored as (0, 0, 0.707, 0.707), Atan2 gives
    /// 45°, and the result is 90°.
    /// </summary>
    public static FP AngleFromRotation(FPQuaternion rotation) {
      return FPMath.Atan2(rotation.Z, rotation.W) * FP.Rad2Deg * 2;
    }

    public static FPQuaternion RotationFromAngle(FP angle) {
      // Halves the angle because a quaternion encodes half of its rotation. Only Z and W are set,
      // so the axis is Z.
      var x = angle * FP.Deg2Rad * FP._0_50;
      return new FPQuaternion(0, 0, FPMath.Sin(x), FPMath.Cos(x));
    }

    /// <summary>
    /// Recovers the radian angle as AngleFromRotation does, but skips the degree conversion before
    /// taking cos/sin.
    /// </summary>
    public static FPVector2 DirectionFromRotation(FPQuaternion rotation) {
      var x = FPMath.Atan2(rotation.Z, rotation.W) * 2;
      return new FPVector2(FPMath.Cos(x), FPMath.Sin(x));
    }

    public static FPQuaternion RotationFromDirection(FPVector2 normal) {
      var x = FPMath.Atan2(normal.Y, normal.X) * FP._0_50;
      return new FPQuaternion(0, 0, FPMath.Sin(x), FPMath.Cos(x));
    }
    /// <summary>
    /// Rotates on raw values, which the &gt;&gt; 16 treats as having 16 fractional bits. Each
    /// product is shifted on its own, so rounding happens per term. Example: (1, 0) by π/2 gives cs
    /// ≈ 0 and sn = 65536, so y = (65536·65536) &gt;&gt; 16 = 65536, giving about (0, 1). A zero
    /// angle returns early without trig.
    /// </summary>
    public static FPVector2 RadRotate(FPVector2 vector, FP rad) {
      if (rad == 0) {
        return vector;
      }
      long cs = FPMath.Cos(rad).RawValue;
      long sn = FPMath.Sin(rad).RawValue;
      long x  = ((vector.X.RawValue * cs) >> 16) - ((vector.Y.RawValue * sn) >> 16);
      long y  = ((vector.X.RawValue * sn) >> 16) + ((vector.Y.RawValue * cs) >> 16);
      vector.X.RawValue = x;
      vector.Y.RawValue = y;
      return vector;
    }

    /// <summary>
    /// cs and sn must be the raw values of cos and sin of the angle. The caller can compute them
    /// once and rotate many vectors with them.
    /// </summary>
    public static FPVector2 Rotate(FPVector2 vector, long cs, long sn) {
      long x = ((vector.X.RawValue * cs) >> 16) - ((vector.Y.RawValue * sn) >> 16);
      long y = ((vector.X.RawValue * sn) >> 16) + ((vector.Y.RawValue * cs) >> 16);
      vector.X.RawValue = x;
      vector.Y.RawValue = y;
      return vector;
    }

    /// <summary>
    /// Same rotation as RadRotate, but the angle is in degrees and it uses FP operators instead of
    /// raw shifts.
    /// </summary>
    public static FPVector2 Rotate(FPVector2 vector, FP angle) {
      FP x = angle * FP.Deg2Rad;
      FP cs = FPMath.Cos(x);
      FP sn = FPMath.Sin(x);
      FPVector2 result = new FPVector2 {
                                         X = vector.X * cs - vector.Y * sn,
                                         Y = vector.X * sn + vector.Y * cs
                                       };
      return result;
    }

    /// <summary>
    /// Translates to the origin, rotates by radians, then translates back.
    /// </summary>
    public static FPVector2 RadRotateAroundPoint(FPVector2 vector, FPVector2 center, FP angle) {
      var distanceVector = vector - center;
      distanceVector = RadRotate(distanceVector, angle);
      return center + distanceVector;
    }

    public static FP Square(this FP x) {
      return x * x;
    }

    public static void Swap(ref FP a, ref FP b) {
      FP temp = a;
      a = b;
      b = temp;
    }

    public static void Swap(ref int a, ref int b) {
      var temp = a;
      a = b;
      b = temp;
    }

    /// <summary>
    /// When condition is false, both values are written back unchanged.
    /// </summary>
    public static void SwapIf(ref int a, ref int b, bool condition) {
      var temp = a;
      a = condition ? b : a;
      b = condition ? temp : b;
    }

    /// <summary>
    /// Gives a true mirror reflection only when normal has unit length. A longer normal overscales
    /// the removed component.
    /// </summary>
    public static FPVector2 Reflect(FPVector2 vector, FPVector2 normal) {
      return vector - 2 * FPVector2.Dot(vector, normal) * normal;
    }

    public static bool IsNoramalized(this FPVector2 vector) {
      // Compares the squared length against 1 ± 0.001, which avoids a square root. Both bounds are
      // strict.
      FP sqr = vector.SqrMagnitude;
      return (sqr            < 1 + FP.EN3) &&
             (sqr             > 1 - FP.EN3);
    }

    public static bool IsZero(this FPVector2 vector2) {
      return (vector2.X == 0) && (vector2.Y == 0);
    }

    /// <summary>
    /// Parallel bit count. The steps sum bit pairs, then nibbles, then bytes, and the multiply
    /// gathers the byte sums into the top byte. Example: 11 (1011b) becomes 6, then 3, then
    /// 0x03030303 &gt;&gt; 24 = 3. The + binds tighter than &amp;, so the mask applies to the sum.
    /// </summary>
    public static int Popcount(int value) {
      value -= (value >> 1) & 0x55555555;
      value =  (value & 0x33333333) + ((value >> 2) & 0x33333333);
      return ((value + (value >> 4) & 0xF0F0F0F) * 0x1010101) >> 24;
    }

    /// <summary>
    /// 64-bit form of the same method. The multiply leaves the total in the top byte, read with
    /// &gt;&gt; 56.
    /// </summary>
    public static int Popcount(ulong value) {
      value -= (value >> 1) & 0x5555555555555555UL;
      value =  (value & 0x3333333333333333UL) + ((value >> 2) & 0x3333333333333333UL);
      value =  (value + (value >> 4)) & 0x0F0F0F0F0F0F0F0FUL;
      return (int)((value * 0x0101010101010101UL) >> 56);
    }

    public static int PopcountLoop(ulong value) {
      int count = 0;

      while (value != 0UL)
      {
        // Clears the lowest set bit, so the loop runs once per set bit.
        value &= value - 1;
        ++count;
      }

      return count;
    }

    /// <summary>
    /// Upper bound only. Values below max pass through.
    /// </summary>
    public static int Cap(int value, int max) {
      if (value > max)
        value = max;
      return value;
    }

    public static FP Distance(this FP a, FP b) {
      return a > b ? a - b : b - a;
    }

    /// <summary>
    /// Returns the smaller of the absolute X and Y separations. It also draws a debug line along
    /// that smaller axis from a.
    /// </summary>
    public static FP GetMinAxisDistance(FPVector2 a, FPVector2 b) {
      FP distanceX = a.X > b.X ? a.X - b.X : b.X - a.X;
      FP distanceY = a.Y > b.Y ? a.Y - b.Y : b.Y - a.Y;
      if (distanceX < distanceY)
        Draw.Line(new FPVector2(a.X, a.Y), new FPVector2(b.X, a.Y));
      else
        Draw.Line(new FPVector2(a.X, a.Y), new FPVector2(a.X, b.Y));

      return (distanceX < distanceY) ? distanceX : distanceY;
    }

    public static FP LerpAngle(FP a, FP b, FP t) {
      // Repeat maps the difference into [0, 360), and values above 180 become negative so the
      // blend takes the short way round. Example: a = 350 and b = 10 give a difference of 20, so t
      // = 1 yields 370. The result is not wrapped back into range.
      FP difference = FPMath.Repeat(b - a, 360);
      if (difference > 180) {
        difference -= 360;
      }
      return a + difference * FPMath.Clamp01(t);
    }

    /// <summary>
    /// Position is blended linearly, and Rotation is treated as radians and blended with
    /// LerpRadians.
    /// </summary>
    public static Transform2D Lerp(Transform2D start, Transform2D end, FP value) {
      var result = new Transform2D() {
                                       Position = FPVector2.Lerp(start.Position, end.Position, value),
                                       Rotation = FPMath.LerpRadians(start.Rotation, end.Rotation, value)
                                     };
      return result;
    }

    /// <summary>
    /// Unclamped, so values outside the range give results below 0 or above 1. Example: (10, 20,
    /// 25) gives 1.5, and a reversed range (20, 10, 15) gives 0.5. An empty range returns 0 instead
    /// of dividing by zero.
    /// </summary>
    public static FP InverseLerp(FP min, FP max, FP value) {
      if (min == max) return FP._0;
      var dividend = value - min;
      var divisor  = max - min;
      var result   = dividend / divisor;
      return result;
    }

    public static FP ClampedInverseLerp(FP min, FP max, FP value) {
      // Saves division when the range is 0
      if (min == max)
        return FP._0;
      var result = (value - min) / (max - min);
      // If result is outside the [0, 1] range, clamp it
      if (result.RawValue < 0L)
        return FP._0;
      else if (result.RawValue > FP._1.RawValue)
        return FP._1;

      return result;
    }

    /// <summary>
    /// Maps value from the source range to the destination range. Example: 5 in 0..10 becomes 150
    /// in 100..200. An empty source range yields destinationRangeMin.
    /// </summary>
    public static FP Remap(
      FP sourceRangeMin,
      FP sourceRangeMax,
      FP destinationRangeMin,
      FP destinationRangeMax,
      FP value) {
      FP normal = InverseLerp(sourceRangeMin, sourceRangeMax, value);
      return FPMath.Lerp(destinationRangeMin, destinationRangeMax, normal);
    }

    public static FP PointSideOfLine(FPVector2 linePoint1, FPVector2 linePoint2, FPVector2 point) {
      // This is the 2D cross product, which is zero on the line. Its magnitude is the segment
      // length times the distance from the line. Example: a line from (0, 0) to (1, 0) gives -1
      // for (0, 1), so the left side is negative.
      return (point.X - linePoint1.X) * (linePoint2.Y - linePoint1.Y) - (point.Y - linePoint1.Y) * (linePoint2.X - linePoint1.X);
    }

    public static FP DistancePointLineSegment(FPVector2 a, FPVector2 b, FPVector2 p) {
      var lineSquaredLength = (a - b).SqrMagnitude;
      if (lineSquaredLength == 0)
        return (p - a).Magnitude;
      // t is the projection parameter clamped to [0, 1], so points beyond an end measure to that
      // endpoint. An empty segment was handled above as distance to a.
      var t             = FPMath.Max(0, FPMath.Min(1, FPVector2.Dot(p - a, b - a) / lineSquaredLength));
      var projection    = a + t * (b - a);
      var closestVector = p - projection;
      return closestVector.Magnitude;
    }

    /// <summary>
    /// Brings the angle into [0, 180] by repeated steps, keeping 180 itself. The loop count grows
    /// with the angle's size.
    /// </summary>
    public static FP NormalizeAngle_0_180(FP angle) {
      while (angle < 0) angle                += 180;
      while (angle     > 180) angle          -= 180;
      return angle;
    }

    /// <summary>
    /// Same stepping approach, but the result lies in [0, 360).
    /// </summary>
    public static FP SmallestPositiveAngle(FP angle) {
      while (angle < 0) angle                += 360;
      while (angle >= 360) angle             -= 360;
      return angle;
    }
      /// <summary>
      /// Mirrors the direction onto the X ≥ 0 half, so the result lies in [-90, 90] degrees.
      /// Example: 135° gives (-0.707, 0.707), which becomes (0.707, 0.707) and then 45°.
      /// </summary>
      public static FP VerticalAngle(FP angle) {
      var normal = DirectionFromAngle(angle);
      normal.X = FPMath.Abs(normal.X);
      FP verticalAngle = AngleFromDirection(normal);
      return verticalAngle;
    }

    public static FP VerticalAngle(FPVector2 direction) {
      direction.X = FPMath.Abs(direction.X);
      FP verticalAngle = AngleFromDirection(direction);
      return verticalAngle;
    }

    /// <summary>
    /// Mirrors across the Y axis, turning θ into π - θ as wrapped by Atan2. Example: 0 gives about
    /// π.
    /// </summary>
    public static FP FlipRadAngle(FP angle) {
      var normal = DirectionFromRadAngle(angle);
      normal.X *= -1;
      return RadAngleFromDirection(normal);
    }

    /// <summary>
    /// Builds a trapezoid and expects min0 ≤ min1 ≤ max0 ≤ max1. It returns 0 outside [min0, max1],
    /// rises across [min0, min1), is 1 in the middle, and falls across (max0, max1]. Example: for
    /// (0, 2, 8, 10), value 1 gives 0.5 and value 9 gives InverseLerp(10, 8, 9) = 0.5.
    /// </summary>
    public static FP RampLerp(FP min0, FP min1, FP max0, FP max1, FP value) {
      if (value < min0 || value > max1) 
        return 0;

      if (value < min1)
        return InverseLerp(min0, min1, value);
      if (value > max0) 
        return InverseLerp(max1, max0, value);
      return 1;
    }

    public static int ToOneMinusOne(this bool value) {
      return value ? 1 : -1;
    }
    
    public static int ToOneZero(this bool value) {
      return value ? 1 : 0;
    }
    
    public static int WrappingModulo(int divident, int divisor) {
      // C# % keeps the dividend's sign, so a negative remainder is shifted up. Example: -1 mod 5
      // gives -1, which becomes 4. A zero divisor throws DivideByZeroException.
      int result = divident % divisor;
      if (result < 0) result += divisor;
      
      return result;
    }
    
    /// <summary>
    /// Critically damped spring step, and currentVelocity must persist between calls. Example:
    /// current 0, target 10, velocity 0, smoothTime 1, dt 0.1 gives ω = 2 and exp ≈ 0.819. Then
    /// temp = -2, velocity becomes ≈ 3.28, and output ≈ 0.17.
    /// </summary>
    public static FP SmoothDamp(
      FP current, FP target, ref FP currentVelocity, FP smoothTime, FP deltaTime, FP maxSpeed) {
      // Floors smoothTime at 0.0001 so omega never divides by zero.
      smoothTime = FPMath.Max(FP.EN4, smoothTime);
      FP omega = 2 / smoothTime;

      FP x = omega * deltaTime;
      FP exp = 1 / (1 + x + _0_48 * x * x + _0_235 * x * x * x);

      var change = current - target;
      var originalTo = target;

      // Clamp maximum speed
      FP maxChange = maxSpeed * smoothTime;
      // Limits the distance the spring sees to maxSpeed·smoothTime by moving the effective target
      // closer. originalTo keeps the real target for the overshoot test.
      change = FPMath.Clamp(change, -maxChange, maxChange);
      target = current - change;

      var temp = (currentVelocity + omega * change) * deltaTime;
      currentVelocity = (currentVelocity - omega * temp) * exp;
      var output = target + (change + temp) * exp;
      // Prevent overshooting
      if (originalTo - current > 0 == output > originalTo) {
        output = originalTo;
        currentVelocity = (output - originalTo) / deltaTime;
      }

      return output;
    }

    /// <summary>
    /// Same step as the overload above, without the speed limit, so the overshoot test uses target
    /// directly.
    /// </summary>
    public static FP SmoothDamp(FP current, FP target, ref FP currentVelocity, FP smoothTime, FP deltaTime) {
      smoothTime = FPMath.Max(FP.EN4, smoothTime);
      FP omega = 2 / smoothTime;

      FP x = omega * deltaTime;
      FP exp = 1 / (1 + x + _0_48 * x * x + _0_235 * x * x * x);

      var change = current - target;

      var temp = (currentVelocity + omega * change) * deltaTime;
      currentVelocity = (currentVelocity - omega * temp) * exp;
      var output = target + (change + temp) * exp;
      // Prevent overshooting
      if (target - current > 0 == output > target) {
        output = target;
        currentVelocity = (output - target) / deltaTime;
      }

      return output;
    }

    public static FPVector2 SmoothDamp(FPVector2 current, FPVector2 target, ref FPVector2 currentVelocity, FP smoothTime, FP deltaTime) {
      // Each axis is damped independently with its own velocity component.
      return new FPVector2(SmoothDamp(current.X, target.X, ref currentVelocity.X, smoothTime, deltaTime), SmoothDamp(current.Y, target.Y, ref currentVelocity.Y, smoothTime, deltaTime));
    }

    public static FPVector2 SmoothDamp(FPVector2 current, FPVector2 target, ref FPVector2 currentVelocity, FP smoothTime, FP deltaTime, FP maxSpeed) {
      // maxSpeed limits each axis separately, not the vector's length.
      return new FPVector2(SmoothDamp(current.X, target.X, ref currentVelocity.X, smoothTime, deltaTime, maxSpeed), SmoothDamp(current.Y, target.Y, ref currentVelocity.Y, smoothTime, deltaTime, maxSpeed));
    }

    public static FPVector2 SmoothDamp(FPVector2 current, FPVector2 target, ref FPVector2 currentVelocity, FPVector2 smoothTime, FP deltaTime) {
      // Per-axis smoothTime lets X and Y settle at different rates.
      return new FPVector2(SmoothDamp(current.X, target.X, ref currentVelocity.X, smoothTime.X, deltaTime), SmoothDamp(current.Y, target.Y, ref currentVelocity.Y, smoothTime.Y, deltaTime));
    }

    public static FPVector2 SmoothDamp(FPVector2 current, FPVector2 target, ref FPVector2 currentVelocity, FPVector2 smoothTime, FP deltaTime, FP maxSpeed) {
      return new FPVector2(SmoothDamp(current.X, target.X, ref currentVelocity.X, smoothTime.X, deltaTime, maxSpeed), SmoothDamp(current.Y, target.Y, ref currentVelocity.Y, smoothTime.Y, deltaTime, maxSpeed));
    }

    public static FPVector3 SmoothDamp(FPVector3 current, FPVector3 target, ref FPVector3 currentVelocity, FP smoothTime, FP deltaTime) {
      return new FPVector3(SmoothDamp(current.X, target.X, ref currentVelocity.X, smoothTime, deltaTime), SmoothDamp(current.Y, target.Y, ref currentVelocity.Y, smoothTime, deltaTime), SmoothDamp(current.Z, target.Z, ref currentVelocity.Z, smoothTime, deltaTime));
    }

    public static FPVector3 SmoothDamp(FPVector3 current, FPVector3 target, ref FPVector3 currentVelocity, FP smoothTime, FP deltaTime, FP maxSpeed) {
      return new FPVector3(SmoothDamp(current.X, target.X, ref currentVelocity.X, smoothTime, deltaTime, maxSpeed), SmoothDamp(current.Y, target.Y, ref currentVelocity.Y, smoothTime, deltaTime, maxSpeed), SmoothDamp(current.Z, target.Z, ref currentVelocity.Z, smoothTime, deltaTime, maxSpeed));
    }

    public static FPVector3 SmoothDamp(FPVector3 current, FPVector3 target, ref FPVector3 currentVelocity, FPVector3 smoothTime, FP deltaTime) {
      return new FPVector3(SmoothDamp(current.X, target.X, ref currentVelocity.X, smoothTime.X, deltaTime), SmoothDamp(current.Y, target.Y, ref currentVelocity.Y, smoothTime.Y, deltaTime), SmoothDamp(current.Z, target.Z, ref currentVelocity.Z, smoothTime.Z, deltaTime));
    }

    public static FPVector3 SmoothDamp(FPVector3 current, FPVector3 target, ref FPVector3 currentVelocity, FPVector3 smoothTime, FP deltaTime, FP maxSpeed) {
      return new FPVector3(SmoothDamp(current.X, target.X, ref currentVelocity.X, smoothTime.X, deltaTime, maxSpeed), SmoothDamp(current.Y, target.Y, ref currentVelocity.Y, smoothTime.Y, deltaTime, maxSpeed), SmoothDamp(current.Z, target.Z, ref currentVelocity.Z, smoothTime.Z, deltaTime, maxSpeed));
    }

    /// <summary>
    /// Steps toward end by at most maxDistance. Example: (0, 0) to (3, 4) with max 2 scales the
    /// offset by 2/5, giving (1.2, 1.6). Equal points return end.
    /// </summary>
    public static FPVector2 Move(FPVector2 start, FPVector2 end, FP maxDistance) {
      FPVector2 direction = end - start;
      FP magnitude = direction.Magnitude;
      if (magnitude == 0) return end;
      FP actualDistance  = maxDistance < magnitude ? maxDistance : magnitude;
      direction *= actualDistance / magnitude;
      return start + direction;
    }
    public static FP Move(FP start, FP end, FP maxDistance) {
      FP difference = end - start;
      if (difference == 0) return end;
      // Takes maxDistance with the difference's sign, or the full difference when that is shorter.
      FP actualDistance  = maxDistance < FPMath.Abs(difference) ? (difference > 0 ? maxDistance : -maxDistance) : difference;
      return start + actualDistance;
    }

    /// <summary>
    /// Arguments come in the order min, max, value. The lower bound is checked first.
    /// </summary>
    public static int Clamp(int min, int max, int value) {
      if (value < min) return min;
      
      return value > max ? max : value;
    }
  }
}
