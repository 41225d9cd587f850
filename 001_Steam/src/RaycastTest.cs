/*
 * Each frame casts an unbounded ray forward from this object and logs the name of the collider it
 * hits. Gizmos draw the ray 100 units long.
 */
using UnityEngine;

public class RaycastTest : MonoBehaviour
{
  void Update()
  {
    if (Physics.Raycast(transform.position, transform.forward, out var hit))
    {
      Debug.LogFormat("{0} has hit {1}", name, hit.collider.name);
    }
  }
  
  private void OnDrawGizmos()
  {
    Gizmos.color = Color.red;
    Gizmos.DrawRay(transform.position, transform.forward * 100);
  }
}
