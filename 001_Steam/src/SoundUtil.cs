using System;

public static class SoundUtil
{
  /// <summary>
  /// Converts a linear volume (0 to 1) to the mixer's decibels; silence is the mixer's floor of
  /// -80 dB.
  /// </summary>
  public static float LinearToDecibel(float linear)
  {
    return linear > 0.0001f ? 20f * (float)Math.Log10(linear) : -80f;
  }
}
