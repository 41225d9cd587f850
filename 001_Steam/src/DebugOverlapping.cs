/*
 * Caches the BoxCollider on this object at Start; Update has an empty body.
 */
using UnityEngine;

public class DebugOverlapping : MonoBehaviour
{
  public BoxCollider col;

  void Start()
  {
    col = GetComponent<BoxCollider>();
  }

  void Update()
  {
    
  }
}
