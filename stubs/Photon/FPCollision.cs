// Stand-in for Photon.Deterministic.FPCollision (Photon Quantum): the box overlap test the game calls.
namespace Photon.Deterministic {
  public static class FPCollision {
    /// <summary>
    /// Oriented boxes given by centre, half extents and rotation (radians); touching counts as
    /// intersecting. Separating-axis test over both boxes' axes.
    /// </summary>
    public static bool BoxIntersectsBox(FPVector2 centerA, FPVector2 extentsA, FP rotationA,
                                        FPVector2 centerB, FPVector2 extentsB, FP rotationB) {
      var axes = new FPVector2[4];
      axes[0] = new FPVector2(FPMath.Cos(rotationA), FPMath.Sin(rotationA));
      axes[1] = new FPVector2(-axes[0].Y, axes[0].X);
      axes[2] = new FPVector2(FPMath.Cos(rotationB), FPMath.Sin(rotationB));
      axes[3] = new FPVector2(-axes[2].Y, axes[2].X);
      var d = centerB - centerA;
      for (int i = 0; i < 4; ++i) {
        var n = axes[i];
        FP ra = FPMath.Abs(extentsA.X * FPVector2.Dot(axes[0], n)) + FPMath.Abs(extentsA.Y * FPVector2.Dot(axes[1], n));
        FP rb = FPMath.Abs(extentsB.X * FPVector2.Dot(axes[2], n)) + FPMath.Abs(extentsB.Y * FPVector2.Dot(axes[3], n));
        if (FPMath.Abs(FPVector2.Dot(d, n)) > ra + rb) return false;
      }
      return true;
    }
  }
}
