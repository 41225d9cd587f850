// Stand-in for Photon.Deterministic.FPVector2 (Photon Quantum): a 2D fixed-point vector.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Photon.Deterministic {
  [Serializable]
  public struct FPVector2 : IEquatable<FPVector2> {
    public FP X;
    public FP Y;

    public FPVector2(FP x, FP y) { X = x; Y = y; }

    public static FPVector2 Zero => new FPVector2(FP._0, FP._0);
    public static FPVector2 One  => new FPVector2(FP._1, FP._1);

    public FP SqrMagnitude => X * X + Y * Y;

    public FP Magnitude {
      get {
        Int128 sum = (Int128)X.RawValue * X.RawValue + (Int128)Y.RawValue * Y.RawValue;
        return FP.Raw((long)FPMath.ISqrt((UInt128)sum));
      }
    }

    public FPVector2 Normalized {
      get {
        FP m = Magnitude;
        return m.RawValue == 0 ? Zero : new FPVector2(X / m, Y / m);
      }
    }

    public FPVector3 XOY => new FPVector3(X, FP._0, Y);

    public static FP Dot(FPVector2 a, FPVector2 b) { return a.X * b.X + a.Y * b.Y; }
    public static FP Distance(FPVector2 a, FPVector2 b) { return (a - b).Magnitude; }
    public static FPVector2 Scale(FPVector2 a, FPVector2 b) { return new FPVector2(a.X * b.X, a.Y * b.Y); }
    public static FPVector2 Min(FPVector2 a, FPVector2 b) { return new FPVector2(FPMath.Min(a.X, b.X), FPMath.Min(a.Y, b.Y)); }
    public static FPVector2 Max(FPVector2 a, FPVector2 b) { return new FPVector2(FPMath.Max(a.X, b.X), FPMath.Max(a.Y, b.Y)); }

    public static FPVector2 Lerp(FPVector2 start, FPVector2 end, FP t) {
      t = FPMath.Clamp01(t);
      return new FPVector2(start.X + (end.X - start.X) * t, start.Y + (end.Y - start.Y) * t);
    }

    /// <summary>Unit normals of the polygon's edges (vertex i to i+1), pointing outwards.</summary>
    public static FPVector2[] CalculatePolygonNormals(IEnumerable<FPVector2> vertices) {
      var v = vertices.ToArray();
      FP area = FP._0;
      for (int i = 0; i < v.Length; ++i) {
        var b = v[(i + 1) % v.Length];
        area += v[i].X * b.Y - b.X * v[i].Y;
      }
      var normals = new FPVector2[v.Length];
      for (int i = 0; i < v.Length; ++i) {
        var edge = v[(i + 1) % v.Length] - v[i];
        var n = area > FP._0 ? new FPVector2(edge.Y, -edge.X) : new FPVector2(-edge.Y, edge.X);
        normals[i] = n.Normalized;
      }
      return normals;
    }

    public static FPVector2 operator +(FPVector2 a, FPVector2 b) { return new FPVector2(a.X + b.X, a.Y + b.Y); }
    public static FPVector2 operator -(FPVector2 a, FPVector2 b) { return new FPVector2(a.X - b.X, a.Y - b.Y); }
    public static FPVector2 operator -(FPVector2 a) { return new FPVector2(-a.X, -a.Y); }
    public static FPVector2 operator *(FPVector2 a, FP s) { return new FPVector2(a.X * s, a.Y * s); }
    public static FPVector2 operator *(FP s, FPVector2 a) { return new FPVector2(a.X * s, a.Y * s); }
    public static FPVector2 operator /(FPVector2 a, FP s) { return new FPVector2(a.X / s, a.Y / s); }
    public static bool operator ==(FPVector2 a, FPVector2 b) { return a.X == b.X && a.Y == b.Y; }
    public static bool operator !=(FPVector2 a, FPVector2 b) { return !(a == b); }

    public bool Equals(FPVector2 other) { return this == other; }
    public override bool Equals(object obj) { return obj is FPVector2 other && this == other; }
    public override int GetHashCode() { return X.GetHashCode() * 31 + Y.GetHashCode(); }
    public override string ToString() { return "(" + X + ", " + Y + ")"; }
  }
}
