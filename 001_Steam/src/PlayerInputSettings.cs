/*
 * Input thresholds for movement, aiming and ducking, plus the mouse aim distance and crosshair
 * offset.
 */
using UnityEngine;

public class PlayerInputSettings : ScriptableObject {

  public float HorizontalInputThreshold;
  public float AimInputThreshold;
  public float DuckingThreshold;

  public float MouseAimDistance;
  public Vector2 AimCrossOffset;

}
