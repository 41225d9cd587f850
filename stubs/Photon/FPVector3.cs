// Stand-in for Photon.Deterministic.FPVector3 (Photon Quantum): a 3D fixed-point vector.
using System;

namespace Photon.Deterministic {
  [Serializable]
  public struct FPVector3 : IEquatable<FPVector3> {
    public FP X;
    public FP Y;
    public FP Z;

    public FPVector3(FP x, FP y, FP z) { X = x; Y = y; Z = z; }

    public static FPVector3 Zero => new FPVector3(FP._0, FP._0, FP._0);
    public static FPVector3 One  => new FPVector3(FP._1, FP._1, FP._1);

    public FP Magnitude {
      get {
        Int128 sum = (Int128)X.RawValue * X.RawValue + (Int128)Y.RawValue * Y.RawValue + (Int128)Z.RawValue * Z.RawValue;
        return FP.Raw((long)FPMath.ISqrt((UInt128)sum));
      }
    }

    public static FP Distance(FPVector3 a, FPVector3 b) { return (a - b).Magnitude; }

    public static FPVector3 operator +(FPVector3 a, FPVector3 b) { return new FPVector3(a.X + b.X, a.Y + b.Y, a.Z + b.Z); }
    public static FPVector3 operator -(FPVector3 a, FPVector3 b) { return new FPVector3(a.X - b.X, a.Y - b.Y, a.Z - b.Z); }
    public static FPVector3 operator *(FPVector3 a, FP s) { return new FPVector3(a.X * s, a.Y * s, a.Z * s); }
    public static bool operator ==(FPVector3 a, FPVector3 b) { return a.X == b.X && a.Y == b.Y && a.Z == b.Z; }
    public static bool operator !=(FPVector3 a, FPVector3 b) { return !(a == b); }

    public bool Equals(FPVector3 other) { return this == other; }
    public override bool Equals(object obj) { return obj is FPVector3 other && this == other; }
    public override int GetHashCode() { return (X.GetHashCode() * 31 + Y.GetHashCode()) * 31 + Z.GetHashCode(); }
    public override string ToString() { return "(" + X + ", " + Y + ", " + Z + ")"; }
  }
}
