/*
 * Serializable cloud data: a transform, a speed and a hidden half width.
 */
using UnityEngine;

[System.Serializable, LocalComponent]
public class Cloud
{
  public Transform Transform;
  public float     Speed;

  [HideInInspector]
  public float HalfWidth;
}
