// Stand-in for Quantum's debug helpers (Photon Quantum engine): Log, Assert, Draw and ColorRGBA.
// Log writes to standard output; Draw has no scene view to draw into and does nothing.
using System;
using Photon.Deterministic;

namespace Quantum {
  public static class Log {
    public static void Error(string format, params object[] args) {
      Console.WriteLine("[Error] " + (args == null || args.Length == 0 ? format : string.Format(format, args)));
    }
    public static void Exception(Exception exception) { Console.WriteLine("[Exception] " + exception); }
  }

  public static class Assert {
    public static void Check(bool condition, string message = null, params object[] args) {
      if (!condition)
        throw new InvalidOperationException(message == null ? "Assertion failed" : args == null || args.Length == 0 ? message : string.Format(message, args));
    }
  }

  public struct ColorRGBA {
    public byte R, G, B, A;
    public ColorRGBA(byte r, byte g, byte b, byte a = 255) { R = r; G = g; B = b; A = a; }
    public static ColorRGBA Red    => new ColorRGBA(255, 0, 0);
    public static ColorRGBA Green  => new ColorRGBA(0, 255, 0);
    public static ColorRGBA Blue   => new ColorRGBA(0, 0, 255);
    public static ColorRGBA White  => new ColorRGBA(255, 255, 255);
    public static ColorRGBA Gray   => new ColorRGBA(128, 128, 128);
    public static ColorRGBA Cyan   => new ColorRGBA(0, 255, 255);
    public static ColorRGBA Yellow => new ColorRGBA(255, 255, 0);
  }

  public static class Draw {
    public static void Line(FPVector2 start, FPVector2 end) { }
    /// <summary>
    /// The empty body draws nothing here, unlike Quantum, where Draw.Ray passes the ray on for the
    /// view to display.
    /// </summary>
    public static void Ray(FPVector2 origin, FPVector2 direction, ColorRGBA color) { }
  }
}
