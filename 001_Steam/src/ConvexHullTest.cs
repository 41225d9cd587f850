/*
 * Each frame the world positions of Points are turned into a convex hull and then a smallest
 * enclosing rectangle, both stored in public fields. The gizmo pass reads those stored results, so
 * it shows what the last Update computed. It draws the points, the hull as a closed loop and the
 * rectangle in red.
 */
using System.Linq;
using Quantum.Retimed.Util;
using UnityEngine;

public class ConvexHullTest : MonoBehaviour
{
  public Transform[] Points;
  public Vector2[] ConvexHull;
  public Physics2DUtil.Rectangle Rectangle;
  
  private void Update()
  {
    // The hull is rebuilt every frame, so moving any point Transform updates both the hull and the
    // rectangle.
    ConvexHull = Physics2DUtil.GetConvexHull(Points.Select(t => (Vector2)t.position));
    Rectangle  = Physics2DUtil.GetSmallestEnclosingRectangle(ConvexHull);
  }

  private void OnDrawGizmos()
  {
    foreach (var p in Points)
    {
      Gizmos.DrawSphere(p.position, 0.1f);
    }
    
    // Draw convex hull
    for (int i = 0; i < ConvexHull.Length - 1; i++)
    {
      Gizmos.DrawLine(ConvexHull[i], ConvexHull[i + 1]);
    }
    // This closes the loop from the last hull point back to the first; the guard skips an empty
    // hull.
    if (ConvexHull.Length > 0)
      Gizmos.DrawLine(ConvexHull[ConvexHull.Length - 1], ConvexHull[0]);
    
    // Draw enclosing rectangle
    Gizmos.color = Color.red;
    // Corners are the center plus or minus the rotated half-size vector, and plus or minus its
    // mirror across the y axis. For example, extents (2,1) at angle 0 give corners (±2,±1) around
    // the center.
    var topLeft = MathUtil.RadRotate(new Vector2(-Rectangle.Extents.x, Rectangle.Extents.y), Rectangle.Angle);
    var otherDiagonalBottomLeft = MathUtil.RadRotate(Rectangle.Extents, Rectangle.Angle);
    var topRight    = Rectangle.Center + otherDiagonalBottomLeft;
    var bottomLeft  = Rectangle.Center - otherDiagonalBottomLeft;
    var bottomRight = Rectangle.Center + topLeft;
    var topLeftR    = Rectangle.Center - topLeft;
    Gizmos.DrawLine(bottomLeft, bottomRight);
    Gizmos.DrawLine(bottomRight, topRight);
    Gizmos.DrawLine(topRight, topLeftR);
    Gizmos.DrawLine(topLeftR, bottomLeft);
  }
}
