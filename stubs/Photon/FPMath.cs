// Stand-in for Photon.Deterministic.FPMath (Photon Quantum): the fixed-point maths the game calls.
// Trigonometry is integer CORDIC on 30 fraction bits, rounded to FP, so results are the same everywhere.
using System;

namespace Photon.Deterministic {
  public static class FPMath {
    const int Q = 30;
    const long PI_Q       = 3373259426L;   // pi * 2^30
    const long PI_OVER2_Q = 1686629713L;
    const long K_Q        = 652032874L;    // CORDIC gain, 1/prod(sqrt(1 + 2^-2i))
    static readonly long[] AtanQ = {
      843314857, 497837829, 263043837, 133525159, 67021687, 33543516, 16775851, 8388437, 4194283, 2097149,
      1048576, 524288, 262144, 131072, 65536, 32768, 16384, 8192, 4096, 2048,
      1024, 512, 256, 128, 64, 32, 16, 8, 4, 2, 1
    };

    static FP FromQ(long q) { return FP.Raw((q + (1L << (Q - FP.FRACTION_BITS - 1))) >> (Q - FP.FRACTION_BITS)); }

    static void SinCos(FP angle, out long sin, out long cos) {
      // Reduce to (-pi, pi] in Q30, then to [-pi/2, pi/2] with a sign flip.
      long z = (long)(((Int128)angle.RawValue << (Q - FP.FRACTION_BITS)) % (2 * PI_Q));
      if (z > PI_Q) z -= 2 * PI_Q;
      if (z <= -PI_Q) z += 2 * PI_Q;
      bool flip = false;
      if (z > PI_OVER2_Q)       { z -= PI_Q; flip = true; }
      else if (z < -PI_OVER2_Q) { z += PI_Q; flip = true; }
      long x = K_Q, y = 0;
      for (int i = 0; i < AtanQ.Length; ++i) {
        long nx;
        if (z >= 0) { nx = x - (y >> i); y += x >> i; z -= AtanQ[i]; }
        else        { nx = x + (y >> i); y -= x >> i; z += AtanQ[i]; }
        x = nx;
      }
      sin = flip ? -y : y;
      cos = flip ? -x : x;
    }

    public static FP Sin(FP angle) { SinCos(angle, out long s, out long c); return FromQ(s); }
    public static FP Cos(FP angle) { SinCos(angle, out long s, out long c); return FromQ(c); }

    public static FP Atan2(FP y, FP x) {
      long yr = y.RawValue, xr = x.RawValue;
      if (yr == 0 && xr == 0) return FP._0;
      long offset = 0;
      if (xr < 0) { offset = yr >= 0 ? PI_Q : -PI_Q; xr = -xr; yr = -yr; }
      // Scale so the larger magnitude sits near 2^30.
      long m = Math.Max(Math.Abs(xr), Math.Abs(yr));
      int shift = 0;
      while ((m >> shift) >= (1L << 31)) ++shift;
      xr >>= shift; yr >>= shift; m >>= shift;
      while (m < (1L << 29)) { xr <<= 1; yr <<= 1; m <<= 1; }
      long z = 0;
      for (int i = 0; i < AtanQ.Length; ++i) {
        long nx;
        if (yr > 0) { nx = xr + (yr >> i); yr -= xr >> i; z += AtanQ[i]; }
        else        { nx = xr - (yr >> i); yr += xr >> i; z -= AtanQ[i]; }
        xr = nx;
      }
      return FromQ(z + offset);
    }

    public static FP Sqrt(FP value) {
      if (value.RawValue <= 0) return FP._0;
      return FP.Raw((long)ISqrt((UInt128)(ulong)value.RawValue << FP.FRACTION_BITS));
    }

    internal static ulong ISqrt(UInt128 n) {
      UInt128 result = 0, bit = (UInt128)1 << 126;
      while (bit > n) bit >>= 2;
      while (bit != 0) {
        if (n >= result + bit) { n -= result + bit; result = (result >> 1) + bit; }
        else result >>= 1;
        bit >>= 2;
      }
      return (ulong)result;
    }

    public static FP Abs(FP value) { return value.RawValue < 0 ? -value : value; }
    public static int SignInt(FP value) { return value.RawValue > 0 ? 1 : value.RawValue < 0 ? -1 : 0; }

    public static FP Max(FP a, FP b) { return a > b ? a : b; }
    public static FP Min(FP a, FP b) { return a < b ? a : b; }
    public static FP Min(FP a, FP b, FP c, FP d) { return Min(Min(a, b), Min(c, d)); }

    public static FP Clamp(FP value, FP min, FP max) { return value < min ? min : value > max ? max : value; }
    public static FP Clamp01(FP value) { return Clamp(value, FP._0, FP._1); }

    public static FP Lerp(FP start, FP end, FP t) { return start + (end - start) * Clamp01(t); }

    /// <summary>Turns the short way from start to end (radians).</summary>
    public static FP LerpRadians(FP start, FP end, FP t) {
      FP delta = Repeat(end - start, FP.PiTimes2);
      if (delta > FP.Pi) delta -= FP.PiTimes2;
      return start + delta * Clamp01(t);
    }

    /// <summary>Wraps t into [0, length).</summary>
    public static FP Repeat(FP t, FP length) {
      FP floor = FP.Raw((t / length).RawValue & ~(FP.ONE - 1));
      return Clamp(t - floor * length, FP._0, length);
    }
  }
}
