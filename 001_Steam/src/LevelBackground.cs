/*
 * Serializable background layer data: a target transform, a speed limited to 0 to 1, and a hidden
 * start position and scale.
 */
using UnityEngine;

[System.Serializable, LocalComponent]
public class LevelBackground
{
  public Transform Target;

  [Range(0f, 1f)]
  public float Speed;

  [HideInInspector]
  public Vector3 StartPosition;

  [HideInInspector]
  public Vector3 StartScale;
}
