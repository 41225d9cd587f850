// Stand-in for Photon.Deterministic.FPQuaternion (Photon Quantum): a fixed-point rotation (X, Y, Z, W).
using System;

namespace Photon.Deterministic {
  [Serializable]
  public struct FPQuaternion {
    public FP X;
    public FP Y;
    public FP Z;
    public FP W;

    public FPQuaternion(FP x, FP y, FP z, FP w) { X = x; Y = y; Z = z; W = w; }

    public override string ToString() { return "(" + X + ", " + Y + ", " + Z + ", " + W + ")"; }
  }
}
