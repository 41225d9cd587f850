using System;

/// <summary>
/// Per axis and per sign factors for a vector; the float twin of the simulation's
/// FPVectorModifier2D.
/// </summary>
[Serializable]
public struct VectorModifier2D
{
  public float PositiveX;
  public float NegativeX;
  public float PositiveY;
  public float NegativeY;
}
