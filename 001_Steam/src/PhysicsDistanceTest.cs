/*
 * During the gizmo pass, measures Physics2D.Distance between the two colliders. It marks the
 * closest points, red on A and blue on B, and copies the result into inspector fields that can't
 * be edited.
 */
using Sirenix.OdinInspector;
using UnityEngine;

public class PhysicsDistanceTest : MonoBehaviour
{
  public Collider2D ColliderA;
  public Collider2D ColliderB;
  public float Radius;

  [Disable]
  public float Distance;
  [Disable]
  public bool  IsValid;
  [Disable]
  public bool  IsOverlapped;

  private void OnDrawGizmos()
  {
    var dist = Physics2D.Distance(ColliderA, ColliderB);
    Gizmos.color = Color.red;
    Gizmos.DrawSphere(dist.pointA, Radius);
    Gizmos.color = Color.blue;
    Gizmos.DrawSphere(dist.pointB, Radius);
    
    if (dist.isOverlapped)
      Gizmos.color = Color.magenta;
    else
      Gizmos.color = Color.yellow;
    // The normal ray starts on B's point. It is magenta while the colliders overlap and yellow
    // otherwise.
    Gizmos.DrawRay(dist.pointB, dist.normal);

    Distance = dist.distance;
    IsValid = dist.isValid;
    IsOverlapped = dist.isOverlapped;
  }
}
