/*
 * Camera tuning asset holding level and player bounds, a velocity modifier, and smoothing factors,
 * with tight variants and separate factors for rising and falling velocity.
 */
using System;
using Quantum;
using UnityEngine;
using Sirenix.OdinInspector;

[System.Serializable]
public class CameraSetting : ScriptableObject {
  [Header("Level")]
  public Bounds2D MaxBounds;
  public Vector2 MinBoundSize;

  [Header("Player")]
  public Bounds2D PlayerBounds;
  public Bounds2D TightPlayerBounds;

  public VectorModifier2D VelocityModifier;

  [Header("Interpolation")]
  public float Smoothness;
  public float TightSmoothness;
  public float IncreaseVelocitySmoothness;
  public float DecreaseVelocitySmoothness;
}
