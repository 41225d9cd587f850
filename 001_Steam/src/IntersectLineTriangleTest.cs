/*
 * Each frame Update reads the polygon collider's vertices and its convex vertices, then tests a
 * circle against the first three vertices. The gizmo pass draws both outlines and a line between
 * Point1 and Point2, which turns red when that test hits. It also draws markers at the
 * NearDistance and FarDistance fractions along the line, and the circle outline.
 */
using Sirenix.OdinInspector;
using UnityEngine;

public class IntersectLineTriangleTest : MonoBehaviour
{
  public PolygonCollider2D Collider;
  public Transform            Point1;
  public Transform            Point2;
  public float                NearDistance;
  public float                FarDistance;
  public Vector2              Normal;
  public bool                 Collided;
  public bool                 FirstPointInsideTriangle;

  public float     Radius;
  public Transform CircleCenter;
  
  public Vector2[] ColliderPoints;
  public Vector2[] ConvexPoints;
  
  
  public void Update()
  {
    ColliderPoints = Physics2DUtil.GetVerticiesFromPolygonCollider(Collider);
    ConvexPoints   = Physics2DUtil.GetConvexVerticiesFromPolygonCollider(Collider);
    // This needs at least three collider vertices, or the indexing throws.
    Collided = Physics2DUtil.CircleInsideTriangle(ColliderPoints[0], ColliderPoints[1], ColliderPoints[2], CircleCenter.position, Radius);
  }

  public void OnDrawGizmos()
  {
    Gizmos.color = Color.green;
    DrawPoints(ColliderPoints);
    Gizmos.color = Color.blue;
    DrawPoints(ConvexPoints);

    Gizmos.color = Color.white;
    if (Collided)
    {
      Gizmos.color = Color.red;
    }
    var from = Point1.position;
    var to = Point2.position;
    Gizmos.DrawLine(from, to);
    
    if (Collided)
    {
      // NearDistance and FarDistance are fractions of the way from Point1 to Point2. For example,
      // 0 is Point1, 1 is Point2 and 0.5 is the midpoint.
      Gizmos.DrawSphere(from + (to-from)*NearDistance, 0.02f);
      Gizmos.color = Color.green;
      Gizmos.DrawSphere(from + (to-from)*FarDistance, 0.02f);
    }
    
    if (FirstPointInsideTriangle)
    {
      Gizmos.color = Color.red;
      Gizmos.DrawSphere(Point1.transform.position, 0.02f);
    }

    Gizmos.DrawWireSphere(CircleCenter.position, Radius);

    Gizmos.color = Color.white;
  }

  /// <summary>
  /// Starting prev at the last point closes the outline. For points A, B, C it draws C–A, A–B and
  /// B–C, and an empty array draws nothing.
  /// </summary>
  public static void DrawPoints(Vector2[] points)
  {
    if (points.Length > 0)
    {
      var prev = points[points.Length - 1];
      for (int i = 0; i < points.Length; i++)
      {
        var p = points[i];
        Gizmos.DrawLine(prev, p);
        prev = p;
      }
    }
  }
}
