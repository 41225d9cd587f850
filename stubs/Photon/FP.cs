// Stand-in for Photon.Deterministic.FP (Photon Quantum's fixed-point number): a 64-bit raw value with
// 16 fraction bits, with the constants, conversions and operators the game calls.
using System;
using System.Globalization;

namespace Photon.Deterministic {
  [Serializable]
  public struct FP : IEquatable<FP>, IComparable<FP> {
    public long RawValue;

    internal const int  FRACTION_BITS = 16;
    internal const long ONE           = 1L << FRACTION_BITS;

    internal static FP Raw(long raw) { return new FP { RawValue = raw }; }

    public static readonly FP _0       = Raw(0);
    public static readonly FP _1       = Raw(ONE);
    public static readonly FP _2       = Raw(2 * ONE);
    public static readonly FP _9       = Raw(9 * ONE);
    public static readonly FP _0_02    = Raw(1311);
    public static readonly FP _0_10    = Raw(6554);
    public static readonly FP _0_20    = Raw(13107);
    public static readonly FP _0_50    = Raw(ONE / 2);
    public static readonly FP EN3      = Raw(66);
    public static readonly FP EN4      = Raw(7);
    public static readonly FP MaxValue = Raw(long.MaxValue);
    public static readonly FP MinValue = Raw(long.MinValue);
    public static readonly FP Pi       = Raw(205887);
    public static readonly FP PiOver2  = Raw(102944);
    public static readonly FP PiTimes2 = Raw(411775);
    public static readonly FP Deg2Rad  = Raw(1144);
    public static readonly FP Rad2Deg  = Raw(3754936);

    public int    AsInt   => (int)(RawValue >> FRACTION_BITS);
    public float  AsFloat => (float)AsDouble;
    public double AsDouble => RawValue / (double)ONE;

    /// <summary>Not deterministic across machines: for editor and view data only.</summary>
    public static FP FromFloat_UNSAFE(float value) {
      return Raw((long)Math.Round((double)value * ONE));
    }

    public static implicit operator FP(int value) { return Raw((long)value << FRACTION_BITS); }

    public static FP operator +(FP a, FP b) { return Raw(a.RawValue + b.RawValue); }
    public static FP operator -(FP a, FP b) { return Raw(a.RawValue - b.RawValue); }
    public static FP operator -(FP a)       { return Raw(-a.RawValue); }
    public static FP operator *(FP a, FP b) { return Raw((long)(((Int128)a.RawValue * b.RawValue) >> FRACTION_BITS)); }
    public static FP operator /(FP a, FP b) { return Raw((long)(((Int128)a.RawValue << FRACTION_BITS) / b.RawValue)); }

    public static bool operator ==(FP a, FP b) { return a.RawValue == b.RawValue; }
    public static bool operator !=(FP a, FP b) { return a.RawValue != b.RawValue; }
    public static bool operator <(FP a, FP b)  { return a.RawValue < b.RawValue; }
    public static bool operator >(FP a, FP b)  { return a.RawValue > b.RawValue; }
    public static bool operator <=(FP a, FP b) { return a.RawValue <= b.RawValue; }
    public static bool operator >=(FP a, FP b) { return a.RawValue >= b.RawValue; }

    public bool Equals(FP other)        { return RawValue == other.RawValue; }
    public override bool Equals(object obj) { return obj is FP other && RawValue == other.RawValue; }
    public int CompareTo(FP other)      { return RawValue.CompareTo(other.RawValue); }
    public override int GetHashCode()   { return RawValue.GetHashCode(); }
    public override string ToString()   { return AsDouble.ToString("0.#####", CultureInfo.InvariantCulture); }
  }

  public static class FPLut {
    /// <summary>Fraction bits of FP's raw value.</summary>
    public const int PRECISION = FP.FRACTION_BITS;
  }
}
