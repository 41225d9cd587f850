/*
 * Editor helper for a moving platform. Inspector buttons copy the root's position into the
 * settings' start or end position, or move the root back to either one, and gizmos draw the
 * collider shapes. When Root is unset, the copy buttons fall back to this object's transform. The
 * move buttons use Root as it is, and gizmos draw nothing without it.
 */
using System;
using Quantum;
using Sirenix.OdinInspector;
using UnityEngine;

public class MovingPlatformReference : MonoBehaviour
{
  public Transform Root;
  public MovingPlatformSettings Settings;
  
  [Button]
  public void ApplyCurrentPositionAsStart()
  {
    if (Root == null)
    {
      Root = transform;
    }
    
    Settings.Position = Root.position.ToFPVector2();
  }

  [Button]
  public void ApplyCurrentPositionAsEnd()
  {
    if (Root == null)
    {
      Root = transform;
    }
    
    Settings.EndPosition = Root.position.ToFPVector2();
  }


  [Button]
  public void MoveToStartPosition()
  {
    Root.position = Settings.Position.ToUnityVector2();
  }

  [Button]
  public void MoveToEndPosition()
  {
    Root.position = Settings.EndPosition.ToUnityVector2();
  }

  public void OnDrawGizmos()
  {
    if (Root == null)
    {
      return;
    }

    for (int i = 0; i < Settings.Shapes.Length; i++)
    {
      DynamicShapeOffset offset = Settings.Shapes[i];
      Vector3 position = Root.transform.position + offset.Offset.ToUnityVector3();
      // Each shape's gizmo matrix moves to the root plus the shape's offset. It then rotates about
      // the z axis by the offset angle, converted from radians to degrees.
      Gizmos.matrix = Matrix4x4.Translate(position) *
                      Matrix4x4.Rotate(Quaternion.AngleAxis(offset.RotationOffset.AsFloat * Mathf.Rad2Deg, Vector3.forward));
      switch (offset.Shape.ColliderType)
      {
        case Quantum.Core.DynamicShapeType.None:
          break;
        case Quantum.Core.DynamicShapeType.Compound:
          break;
        case Quantum.Core.DynamicShapeType.Circle:
          Gizmos.DrawWireSphere(Vector3.zero, offset.Shape.CircleRadius.AsFloat);
          break;
        case Quantum.Core.DynamicShapeType.Box:
          // BoxExtents are doubled because DrawWireCube takes a full size rather than half
          // extents.
          Gizmos.DrawWireCube(Vector3.zero, offset.Shape.BoxExtents.ToUnityVector3() * 2f);
          break;
        default:
          throw new ArgumentOutOfRangeException();
      }
    }
  }
}
