/*
 * Icicle tuning: destroy screenshake, laying and respawn durations, gravity, destroy force and tip
 * offset.
 */
using UnityEngine;
using Sirenix.OdinInspector;

public class IcicleSettings : ScriptableObject {

  public ScreenshakeSetting IcicleDestroyScreenShake;

  public float LayingDuration;
  public float RespawnDuration;

  public float Gravity;
  public float DestroyForce;

  public Vector2 TipOffset;

}
