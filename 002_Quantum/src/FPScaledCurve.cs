/*
 * Stretches a curve: the input is divided by XScale and the output multiplied by YScale.
 */
using System;
using Photon.Deterministic;
using Quantum;

[Serializable]
public class FPScaledCurve
{
    public Quantum.FPAnimationCurve Curve;
    public FP XScale;
    public FP YScale;

    public FP Evaluate(FP value)
    {
        return Curve.Evaluate(value / XScale) * YScale;
    }
}
