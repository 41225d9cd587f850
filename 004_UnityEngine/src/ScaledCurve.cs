/*
 * Scales Curve's input by 1/XScale and its output by YScale; an XScale of 2 reads input 1 at 0.5.
 */
using System;
using UnityEngine;

[Serializable]
public class ScaledCurve {
  public AnimationCurve Curve;
  public float          XScale;
  public float          YScale;

  public float Evaluate(float value) {
    return Curve.Evaluate(value / XScale) * YScale;
  }
}
