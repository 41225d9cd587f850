/*
 * Marks a jump region whose two end points come from the transform.
 */
using UnityEngine;
using Quantum;

public class JumperRegion : MonoBehaviour {

  public (Vector2, Vector2) GetPoints() {
    // Returns the Min and Max of a Bounds2D built from the position and (localScale.x × 2, 0).
    var bounds = new Bounds2D(transform.position, new Vector2(transform.localScale.x * 2, 0));
    return (bounds.Min, bounds.Max);
  }
}
