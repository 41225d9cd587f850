/*
 * Checks FPMathUtil's fixed-point conversions between degrees, radians, direction vectors and
 * rotations. It also covers vector rotation, Transform2D point transforms, stepping toward a
 * target, angle interpolation, and the frame-driven Shuffle. Angles are in degrees unless the
 * method name carries Rad, and positive angles turn counterclockwise.
 */
using Photon.Deterministic;
using Quantum;
using Quantum.Retimed.Util;
using Xunit;
using Assert = Xunit.Assert;

public class FPMathUtilTests {
  /// <summary>
  /// Fixed-point trigonometry is approximate, so comparisons take a tolerance; the vector form
  /// allows 0.005 on each axis.
  /// </summary>
  static void Near(FP expected, FP actual, FP tolerance) {
    Assert.True(FPMath.Abs(expected - actual) <= tolerance, $"{actual} is not {expected}");
  }

  static void Near(FPVector2 expected, FPVector2 actual) {
    Near(expected.X, actual.X, FP.EN3 * 5);
    Near(expected.Y, actual.Y, FP.EN3 * 5);
  }

  [Fact]
  public void AnglesDirectionsAndRotationsConvertBothWays() {
    Near(new FPVector2(0, 1), FPMathUtil.DirectionFromAngle(90));
    Near(new FPVector2(-1, 0), FPMathUtil.DirectionFromRadAngle(FP.Pi));
    Near(new FPVector2(0, -1), FPMathUtil.DirectionFromRotation(FPMathUtil.RotationFromAngle(-90)));
    foreach (int angle in new[] { -135, -90, 0, 30, 90, 179 }) {
      // Each angle must survive a round trip through a direction and through a rotation within 0.1
      // degrees, including negatives and 179 near the wrap.
      Near(angle, FPMathUtil.AngleFromDirection(FPMathUtil.DirectionFromAngle(angle)), FP._0_10);
      Near(angle, FPMathUtil.AngleFromRotation(FPMathUtil.RotationFromAngle(angle)), FP._0_10);
    }
    Near(FP.Pi, FPMathUtil.FlipRadAngle(0), FP.EN3);
    // For -135 the result is -45, the same direction mirrored across the vertical axis.
    Near(-45, FPMathUtil.VerticalAngle(-135), FP._0_10);
  }

  [Fact]
  public void RotatesCounterClockwiseAndTransformsRoundTrip() {
    Near(new FPVector2(0, 2), FPMathUtil.Rotate(new FPVector2(2, 0), 90));
    Near(new FPVector2(0, 2), FPMathUtil.RadRotate(new FPVector2(2, 0), FP.PiOver2));
    // Rotating (2,1) a quarter turn about (1,1) turns the offset (1,0) into (0,1), giving (1,2).
    Near(new FPVector2(1, 2), FPMathUtil.RadRotateAroundPoint(new FPVector2(2, 1), new FPVector2(1, 1), FP.PiOver2));

    var transform = new Transform2D { Position = new FPVector2(3, 1), Rotation = FP.PiOver2 };
    // The rotation of π/2 turns local (1,0) into (0,1), and adding the position (3,1) gives (3,2).
    // InverseTransformPoint must undo both steps.
    var point = transform.TransformPoint(new FPVector2(1, 0));
    Near(new FPVector2(3, 2), point);
    Near(new FPVector2(1, 0), transform.InverseTransformPoint(point));
  }

  [Fact]
  public void MoveStepsAtMostMaxDistanceEitherWayAndStopsAtTheEnd() {
    // Move steps by at most maxDistance and clamps at the target. 3 toward 10 by 1 gives 4, and
    // toward -10 gives 2. -9 toward -10 by 5 stops at -10 instead of overshooting to -14.
    Assert.Equal((FP)4, FPMathUtil.Move(3, 10, 1));
    Assert.Equal((FP)2, FPMathUtil.Move(3, -10, 1));
    Assert.Equal((FP)(-10), FPMathUtil.Move(-9, -10, 5));
    // (6,8) is 10 long, so a step of 5 lands halfway at (3,4). From (5,8) the target is only 1
    // away and is reached exactly.
    Near(new FPVector2(3, 4), FPMathUtil.Move(FPVector2.Zero, new FPVector2(6, 8), 5));
    Assert.Equal(new FPVector2(6, 8), FPMathUtil.Move(new FPVector2(5, 8), new FPVector2(6, 8), 5));
  }

  [Fact]
  public void LerpAngleTakesTheShortWay() {
    // From 350 to 10 the short way is +20 degrees, so the full step gives 370 and a quarter gives
    // 355. The result is not wrapped back into 0 to 360.
    Assert.Equal((FP)370, FPMathUtil.LerpAngle(350, 10, 1));
    Assert.Equal((FP)355, FPMathUtil.LerpAngle(350, 10, FP._0_50 / 2));
  }

  [Fact]
  public void ShuffleReachesEveryOrderOfTwo() {
    var f = Simulation.Create();
    var orders = new System.Collections.Generic.HashSet<(int, int)>();
    // Shuffle draws from the frame, and twenty tries of a two-item array must show both orders.
    for (var i = 0; i < 20; i++) {
      var pair = new[] { 0, 1 };
      pair.Shuffle(f);
      orders.Add((pair[0], pair[1]));
    }
    Assert.Equal(2, orders.Count);
  }
}
