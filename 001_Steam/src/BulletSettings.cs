/*
 * Tunable bullet values: lifetime, kill collider radius, default speed, trail and ripple
 * parameters.
 */
using UnityEngine;
using Sirenix.OdinInspector;

public class BulletSettings : ScriptableObject {

  // === Life Time
  public float MaxLifeTime = 10;

  // -- Kill
  public float ColliderRadius = 0.16f;

  // -- Speed
  public float DefaultSpeed = 20;

  // -- Trail
  public float TrailAlpha = 50f / 255f;
  /// <summary>
  /// TrailAlpha above stores 50 out of 255 as a value in the 0 to 1 range.
  /// </summary>
  public float TrailLength;

  // -- Ripple
  [Header("Ripple")]
  public float RippleDistance;
  public ScaledCurve RippleSizeOverTime;
  public float RelativeVelocity;
}
