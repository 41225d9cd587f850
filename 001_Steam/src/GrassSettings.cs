/*
 * Grass sway tuning: angle curve, frequency, intensity limits, player effect range and recovery
 * duration.
 */
using UnityEngine;

public class GrassSettings : ScriptableObject {

  public AnimationCurve GrassAngle;

  public float Frequency = 0.3f;
  public float Intensity = 0.7f;
  public float MaxIntensity = 1.0f;


  public float PlayerEffectRangeX = 3.0f;
  public float PlayerEffectRangeY = 1.0f;

  public float RecoverDuration = 1.0f;

}
