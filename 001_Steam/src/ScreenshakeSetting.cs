/*
 * Asset holding screen shake parameters: duration, strength vector, vibrato count and randomness.
 */
using UnityEngine;

public class ScreenshakeSetting : ScriptableObject
{
  public float Duration;
  public Vector3 Strength;
  public int Vibrato;
  public float Randomness;
}
