using System;
using System.Collections.Generic;
using MSLib.Linq;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Photon.Deterministic;
using Quantum;

/// <summary>
/// Stateless 2D geometry helpers used by the game. Float overloads work in Unity space, and one
/// method converts to Quantum fixed point.
/// </summary>
public static class Physics2DUtil {
  
  public static bool AABBOverlap(BoxCollider2D box1, BoxCollider2D box2) {
    var bounds1 = box1.bounds;
    var bounds2 = box2.bounds;
    return AABBOverlap(bounds1, bounds2);
  }
  public static bool AABBOverlap(Bounds bounds1, Bounds bounds2) {
    return AABBOverlap(bounds1.center, bounds1.extents, bounds2.center, bounds2.extents);
  }
  /// <summary>
  /// Boxes are apart only if they are separated on at least one axis. The strict '&gt;' means
  /// touching edges still count as overlap. Example: centers 0 and 3 with half extents 1 and 2 give
  /// 3 &gt; 3, which is false, so they overlap.
  /// </summary>
  public static bool AABBOverlap(Vector2 center1, Vector2 halfExtent1, Vector2 center2, Vector2 halfExtent2) {
    bool c1 = Mathf.Abs(center1.x - center2.x) > halfExtent1.x + halfExtent2.x;
    bool c2 = Mathf.Abs(center1.y - center2.y) > halfExtent1.y + halfExtent2.y;
    return !(c1 || c2);
  }

  static Vector2[] axes = new Vector2[4];

  public static bool BoxOverlap(Vector2[] box1, Vector2[] box2) {
    axes[0] = box1[0] - box1[3];
    axes[1] = box1[0] - box1[1];
    axes[2] = box2[0] - box2[3];
    axes[3] = box2[0] - box2[1];
    for (int axis = 0; axis < 4; axis++) {
      Vector2 checkAxis = axes[axis];
      float axisSqr = checkAxis.sqrMagnitude;
      float minAxis1 = float.MaxValue;
      float maxAxis1 = float.MinValue;
      float minAxis2 = float.MaxValue;
      float maxAxis2 = float.MinValue;
      for (int i = 0; i < 4; i++) {
        ProjectAndAssignMinAndMaxValues(box1[i], checkAxis, axisSqr, ref minAxis1, ref maxAxis1);
        ProjectAndAssignMinAndMaxValues(box2[i], checkAxis, axisSqr, ref minAxis2, ref maxAxis2);
      }
      if (maxAxis1 < minAxis2 || maxAxis2 < minAxis1)
        return false;
    }
    return true;
  }

  static void ProjectAndAssignMinAndMaxValues(Vector2 point, Vector2 axis, float axisSqr, ref float min, ref float max) {
    float projectedPointOnAxis = Vector2.Dot(Vector2.Dot(point, axis) / axisSqr * axis, axis);
    if (min > projectedPointOnAxis)
      min = projectedPointOnAxis;
    if (max < projectedPointOnAxis)
      max = projectedPointOnAxis;
  }

  // https://www.geometrictools.com/GTE/Mathematics/IntrSegment2Circle2.h
  public static bool CircleSwipeIntersection(Vector2 p1, Vector2 p2, Vector2 v1, Vector2 v2, float r1, float r2, out float t) {
    // Params
    // p1 = circle A start
    // p2 = circle B start
    // v1 = circle A displacement
    // v2 = circle B displacement
    // https://www.wolframalpha.com/input/?i=%5Bx%3D%3Dpa1+%2B+t+va1x+y+%3D%3D+pa1+%2B+t+%28va1+-+pa1%29+%7C%7C+x+-+pa2%2Brt+vb2x+%3D%3D+0+y+-+pa2%2B+rt+vb2y+%3D%3D+0%5D
    float a = MathUtil.Square(v1.x) - 2 * v1.x * v2.x + MathUtil.Square(v2.x) + MathUtil.Square(v1.y) - 2 * v1.y * v2.y + MathUtil.Square(v2.y);
    // The line above is a = |v1 - v2|^2, the squared relative speed. This line is b = 2 (p1 - p2)
    // · (v1 - v2).
    float b = 2 * p1.x * v1.x - 2 * p1.x * v2.x + 2 * p1.y * v1.y - 2 * p1.y * v2.y - 2 * p2.x * v1.x + 2 * p2.x * v2.x - 2 * p2.y * v1.y + 2 * p2.y * v2.y;
    // c = |p1 - p2|^2 - (r1 + r2)^2. It is negative when the circles already overlap at t = 0.
    float c = MathUtil.Square(p1.x) - 2 * p1.x * p2.x + MathUtil.Square(p1.y) - 2 * p1.y * p2.y + MathUtil.Square(p2.x) + MathUtil.Square(p2.y) -
              MathUtil.Square(r1) - 2 * r1 * r2 - MathUtil.Square(r2);

    // Quadratic
    // t = (-b - sqrt(b^2-4ac))/2a
    float underSqrt = MathUtil.Square(b) - 4 * a * c;
    // Check if circles intersect at any point along the path
    if (underSqrt <= 0) {
      // A zero discriminant is a graze that only touches, and it counts as a miss. So do identical
      // displacements, where a and b are both 0.
      t = 0;
      return false;
    }
    
    // The smaller root is the first contact, as a fraction of the displacements. Example: p1
    // (0,0), p2 (10,0), v1 (10,0), v2 0 and both radii 1 give a = 100, b = -200, c = 96 and t =
    // (200 - 40) / 200 = 0.8. Circles that overlap at the start give a negative root and return
    // false.
    t = (-b - Mathf.Sqrt(underSqrt)) / (2 * a);
    return t >= 0 && t <= 1;
  }

  /// <summary>
  /// Sweeps two circles along polylines whose points carry timings on a shared clock. Each timings
  /// array must ascend. Fewer than two points on either side returns no hit.
  /// </summary>
  public static (bool hit, Vector2 hitPos1, Vector2 hitPos2, Vector2 hitDir1, Vector2 hitDir2) CircleMultiSwipeIntersection(
    Vector2[] segments1, float[] timings1, int count1, float radius1,
    Vector2[] segments2, float[] timings2, int count2, float radius2
  ) {
    // A: points along segment 1, B: points along segment 2
    int a = 0, b = 0;
    float lastIter = 0;
    // Go through all segments
    while (a < count1 - 1 && b < count2 - 1) {
      // Note that A and B here only mark the segment we are currently checking, not the point they are currently at
      var segment1Start = segments1[a];
      var segment2Start = segments2[b];
      var segment1End = segments1[a + 1];
      var segment2End = segments2[b + 1];
      // Local index 2 timing is used for smallest inverse interpolator, saving subtractions
      var localIndex2Timing1 = timings1[a + 1];
      var localIndex2Timing2 = timings2[b + 1];
      
      // Remember where we were last so we can capture all segment changes between iter's perfectly
      float last = lastIter;
      // The window ends at whichever segment finishes first, so both circles stay inside their
      // current segments for this window.
      lastIter = Mathf.Min(localIndex2Timing1, localIndex2Timing2);
      
      var interp1Start = Vector2.Lerp(segment1Start, segment1End, Mathf.InverseLerp(timings1[a], localIndex2Timing1, last));
      var interp1End = Vector2.Lerp(segment1Start, segment1End, Mathf.InverseLerp(timings1[a], localIndex2Timing1, lastIter));
      var direction1 = interp1End - interp1Start;
      var interp2Start = Vector2.Lerp(segment2Start, segment2End, Mathf.InverseLerp(timings2[b], localIndex2Timing2, last));
      var interp2End = Vector2.Lerp(segment2Start, segment2End, Mathf.InverseLerp(timings2[b], localIndex2Timing2, lastIter));
      var direction2 = interp2End - interp2Start;
      // Hit positions are taken at the contact fraction inside this window, not inside the whole
      // segment.
      if (CircleSwipeIntersection(interp1Start, interp2Start, direction1, direction2, radius1, radius2, out var normalizedT)) {
        return (true, 
          Vector2.Lerp(interp1Start, interp1End, normalizedT), 
          Vector2.Lerp(interp2Start, interp2End, normalizedT), 
          direction1.normalized, 
          direction2.normalized);
      }
      else {
        // We don't care about segments that have no effect on the hit or miss
        if (lastIter == localIndex2Timing1) a++;
        // Both segments advance when their end timings are equal. Otherwise only the one that
        // finished moves on.
        if (lastIter == localIndex2Timing2) b++;
      }
    }

    // No hit was found before either polyline ran out of segments.
    return (false, default, default, default, default);
  }
  
  /// <summary>
  /// Points on an edge count as inside. The sign convention of PointSideOfLine decides which
  /// triangle winding this accepts.
  /// </summary>
  public static bool PointInsideTriangle(Vector2 a, Vector2 b, Vector2 c, Vector2 p) {
    bool s1 = MathUtil.PointSideOfLine(a,b,p) <= 0;
    bool s2 = MathUtil.PointSideOfLine(b,c,p) <= 0;
    bool s3 = MathUtil.PointSideOfLine(c,a,p) <= 0;
    return s1 && s2 && s3;
  }
  
  /// <summary>
  /// True when the center is inside, or when an edge lies within the distance given by the last
  /// argument.
  /// </summary>
  public static bool CircleInsideTriangle(Vector2 a, Vector2 b, Vector2 c, Vector2 p, float radius) {
    if (PointInsideTriangle(a, b, c, p))
      return true;
    return (
      MathUtil.DistancePointLineSegment(a, b, p) <= radius ||
      MathUtil.DistancePointLineSegment(b, c, p) <= radius ||
      MathUtil.DistancePointLineSegment(c, a, p) <= radius
    );
  }

  // Shoelace formula
  public static bool IsWindorderClockwise(Vector2[] points) {
    // The sum of (x2 - x1)(y2 + y1) is minus twice the signed area, so a positive sum means
    // clockwise with y up. Example: (0,0), (0,1), (1,1), (1,0) gives 2. An empty input throws on
    // the last-element read.
    float sum = 0;
    var a = points[points.Length-1];
    for (int i = 0; i < points.Length; i++) {
      Vector2 b = points[i];
      sum += (b.x - a.x) * (b.y + a.y);
      a = b;
    }
    return sum > 0;
  }

  // Shoelace formula
  public static bool IsWindorderClockwise(FixedSizeList<Vector2> points) {
    // This is the same shoelace test over the first Count elements of the list.
    float sum = 0;
    var a = points[points.Count - 1];
    for (int i = 0; i < points.Count; i++) {
      Vector2 b = points[i];
      sum += (b.x - a.x) * (b.y + a.y);
      a = b;
    }
    return sum > 0;
  }

  // Shoelace formula
  public static bool IsWindorderClockwise(List<Vector2> points) {
    // This is the same shoelace test as the array overload.
    float sum = 0;
    var a = points[points.Count - 1];
    for (int i = 0; i < points.Count; i++) {
      Vector2 b = points[i];
      sum += (b.x - a.x) * (b.y + a.y);
      a = b;
    }
    return sum > 0;
  }

  /// <summary>
  /// Expects counterclockwise order. Repeated passes drop every vertex that does not make a strict
  /// left turn, and collinear vertices are dropped too. Inputs of three or fewer points are left
  /// untouched.
  /// </summary>
  public static void EliminateConcavePoints(ref Vector2[] points) {
    if (points.Length <= 3)
      return;
    int removeCount = points.Length;
    int top = 0;
    // Removing one vertex can expose a new right turn at its neighbour, so passes repeat until one
    // removes nothing or fewer than two vertices are left (clockwise input keeps none).
    while (top != removeCount && removeCount >= 2) {
      top = removeCount;
      removeCount = 0;
      Vector2 v = points[top - 2];
      Vector2 w = points[top - 1];

      for (int i = 0; i < top; i++) {
        Vector2 u = points[i];
        Vector2 rep = w - v;
        Vector2 rei = u - w;
        // This equals -cross(rep, rei), so a value below 0 means w is a left turn. Kept vertices
        // are compacted to the front in place.
        if (Vector2.Dot(new Vector2(rep.y, -rep.x), rei) < 0) {
          points[removeCount++] = w;
          v = w;
        }

        w = u;
      }
    }

    // The kept vertices occupy the first removeCount slots.
    Array.Resize(ref points, removeCount);
  }

  public static void EliminateConcavePoints(ref FixedSizeList<Vector2> points) {
    if (points.Count <= 3)
      return;
    int removeCount = points.Count;
    int top = 0;
    while (top != removeCount && removeCount >= 2) {
      top = removeCount;
      removeCount = 0;
      Vector2 v = points[top - 2];
      Vector2 w = points[top - 1];

      for (int i = 0; i < top; i++) {
        Vector2 u = points[i];
        Vector2 rep = w - v;
        Vector2 rei = u - w;
        if (Vector2.Dot(new Vector2(rep.y, -rep.x), rei) < 0) {
          points[removeCount++] = w;
          v = w;
        }

        w = u;
      }
    }
    // Shrinks the list to the kept vertices without reallocating.
    points.Count = removeCount;
  }

  /// <summary>
  /// Returns the collider points in counterclockwise order, which the ray and concave-point
  /// routines expect.
  /// </summary>
  public static Vector2[] GetVerticiesFromPolygonCollider(PolygonCollider2D collider) {
    var points = collider.points;
    if (IsWindorderClockwise(points)) {
      Array.Reverse(points);
    }
    return points;
  }
  
  
  public static Vector2[] GetConvexVerticiesFromPolygonCollider(PolygonCollider2D collider) {
    var points = collider.points;
    if (IsWindorderClockwise(points)) {
      Array.Reverse(points);
    }
    EliminateConcavePoints(ref points);
    return points;
  }
  
  
  /// <summary>
  /// Only the transform position is removed from the ray. Rotation and scale of the collider are
  /// not applied.
  /// </summary>
  public static bool RayTriangleIntersection(Vector2 rayOrigin, Vector2 rayDirection, PolygonCollider2D collider) {
    var verticies = GetVerticiesFromPolygonCollider(collider);
    var offset = (Vector2)collider.transform.position;
    return RayTriangleIntersection(rayOrigin - offset, rayDirection, verticies);
  }
    
  public static bool RayTriangleIntersection(Vector2 rayOrigin, Vector2 rayDirection, Vector2[] verticies, Vector2 offset) {
    return RayTriangleIntersection(rayOrigin - offset, rayDirection, verticies);
  }
  public static bool RayTriangleIntersection(Vector2 rayOrigin, Vector2 rayDirection, Vector2[] verticies) {
    float near = 0;
    float far = 0;
    return RayTriangleIntersection(rayOrigin, rayDirection, verticies, ref near, ref far);
  }
  // Fast Ray-Convex Polyhedron Intersection
  // Does not work for concave polygons!
  public static bool RayTriangleIntersection(Vector2 rayOrigin, Vector2 rayDirection, Vector2[] verticies, ref float nearLocation, ref float farLocation) {
    // Start unbounded so the first entering and exiting edges always narrow the interval.
    nearLocation = float.MinValue;
    farLocation = float.MaxValue;
    // Work backwards so the winding order doesn't get flipped
    // It doesn't matter where we start, however
    var previousP = verticies.Last();
    for (int i = 0; i < verticies.Length; i++) {
      // P is the next a point in the polygon.
      var p = verticies[i];
      // The normal of the line gotten from the slope of previousP -> p
      var from = p - previousP;
      var normal = new Vector2(from.y, -from.x);
      // Calculate the dot product between the normal and a vector from the origin to this vertex.
      // If we were independent to the dot product we could compute
      // this prior to ray tracing with linear algebra
      float originToVertexNormalDot = Vector2.Dot(p - rayOrigin, normal);
      // Calculate the dot product of only the two vectors normalized (meaning their magnitude is one)
      // This provides us the cosine of the angle between them, the result ranges from 1 to -1
      // -1 = 180 degrees, 1 = 0 degrees, 0 = 90 degrees
      float rayDirectionNormalAngle = Vector2.Dot(rayDirection, normal);
      
      // Ray direction is orthogonal to the surface normal, meaning the ray is parallel
      if (rayDirectionNormalAngle == 0) {
        // However, since the dot product between origin to vertex is negative, the ray is at the inside of the triangle, follow through
        // If it is positive, it is on the outside of the triangle, so it will never hit
        if (originToVertexNormalDot < 0)
          return false;
      }
      else {
        // Calculates position on the ray where it intersects the line on the normal of the triangles line
        var origin = originToVertexNormalDot / rayDirectionNormalAngle;
        // Origin == 1 when the ray's direction is parallel to the projected triangle's surface normal
        // If the source is facing backwards, it would have the -1 value.
        // If it is facing away from the triangle, it would also be negative
        // More importantly it means that half of the ray will always be clipped out ( as there is value -1 to 0 + 0 to 1 )
        // In any situation, we can't miss to a position further away than the first point (far)
        // If that happens, we know that the ray points away from the triangle.
        // Negative rayDirectionNormalAngle means the ray is looking at our surface normal towards our triangle
        if (rayDirectionNormalAngle < 0) {
          if (origin > farLocation)
            return false;
          // The ray is looking towards our line normal, find the closest location to us where it hits on the ray
          nearLocation = Mathf.Max(nearLocation, origin);

        }
        // Positive rayDirectionNormalAngle means the ray is looking away from our surface normal, away from our triangle
        else {
          // Contrary to above, if we hit anywhere before our nearLocation, we know we missed because we can't miss forwards.
          if (origin < nearLocation)
            return false;
          // The ray is behind our triangle, but still possibly intersecting with it on the projected line
          // Store this ray-line-projection position in farLocation
          farLocation = Mathf.Min(farLocation, origin);
        }
      }
      // Prep the next triangle
      previousP = p;
    }
      
    // If the near location is valid, return true
    // There will always be a normal on the backside of the triangle that probes the true far location
    // This means that the far location will always be further forwards than the maximum valid value.
    // Make sure to not return true for (hypothetically) concave shapes
    // When checking both valids, we can check if the ray was shot backwards in the triangle
    return (nearLocation >= 0 && nearLocation <= 1) ||
           (farLocation >= 0 && farLocation <= 1);
  }

  public static bool RayTriangleIntersection(Vector2 rayOrigin, Vector2 rayDirection, List<Vector2> verticies, Vector2 offset) {
    return RayTriangleIntersection(rayOrigin - offset, rayDirection, verticies);
  }
  public static bool RayTriangleIntersection(Vector2 rayOrigin, Vector2 rayDirection, List<Vector2> verticies) {
    float near = 0;
    float far = 0;
    return RayTriangleIntersection(rayOrigin, rayDirection, verticies, ref near, ref far);
  }
  // Fast Ray-Convex Polyhedron Intersection
  // Does not work for concave polygons!
  public static bool RayTriangleIntersection(Vector2 rayOrigin, Vector2 rayDirection, List<Vector2> verticies, ref float nearLocation, ref float farLocation) {
    // Same algorithm as the array overload. An empty list yields no edges and returns false.
    nearLocation = float.MinValue;
    farLocation = float.MaxValue;
    // Work backwards so the winding order doesn't get flipped
    // It doesn't matter where we start, however
    var previousP = verticies.LastOrDefault();
    for (int i = 0; i < verticies.Count; i++) {
      // P is the next a point in the polygon.
      var p = verticies[i];
      // The normal of the line gotten from the slope of previousP -> p
      var from = p - previousP;
      var normal = new Vector2(from.y, -from.x);
      // Calculate the dot product between the normal and a vector from the origin to this vertex.
      // If we were independent to the dot product we could compute
      // this prior to ray tracing with linear algebra
      float originToVertexNormalDot = Vector2.Dot(p - rayOrigin, normal);
      // Calculate the dot product of only the two vectors normalized (meaning their magnitude is one)
      // This provides us the cosine of the angle between them, the result ranges from 1 to -1
      // -1 = 180 degrees, 1 = 0 degrees, 0 = 90 degrees
      float rayDirectionNormalAngle = Vector2.Dot(rayDirection, normal);
      
      // Ray direction is orthogonal to the surface normal, meaning the ray is parallel
      if (rayDirectionNormalAngle == 0) {
        // However, since the dot product between origin to vertex is negative, the ray is at the inside of the triangle, follow through
        // If it is positive, it is on the outside of the triangle, so it will never hit
        if (originToVertexNormalDot < 0)
          return false;
      }
      else {
        // Calculates position on the ray where it intersects the line on the normal of the triangles line
        var origin = originToVertexNormalDot / rayDirectionNormalAngle;
        // Origin == 1 when the ray's direction is parallel to the projected triangle's surface normal
        // If the source is facing backwards, it would have the -1 value.
        // If it is facing away from the triangle, it would also be negative
        // More importantly it means that half of the ray will always be clipped out ( as there is value -1 to 0 + 0 to 1 )
        // In any situation, we can't miss to a position further away than the first point (far)
        // If that happens, we know that the ray points away from the triangle.
        // Negative rayDirectionNormalAngle means the ray is looking at our surface normal towards our triangle
        if (rayDirectionNormalAngle < 0) {
          if (origin > farLocation)
            return false;
          // The ray is looking towards our line normal, find the closest location to us where it hits on the ray
          nearLocation = Mathf.Max(nearLocation, origin);

        }
        // Positive rayDirectionNormalAngle means the ray is looking away from our surface normal, away from our triangle
        else {
          // Contrary to above, if we hit anywhere before our nearLocation, we know we missed because we can't miss forwards.
          if (origin < nearLocation)
            return false;
          // The ray is behind our triangle, but still possibly intersecting with it on the projected line
          // Store this ray-line-projection position in farLocation
          farLocation = Mathf.Min(farLocation, origin);
        }
      }
      // Prep the next triangle
      previousP = p;
    }
      
    // If the near location is valid, return true
    // There will always be a normal on the backside of the triangle that probes the true far location
    // This means that the far location will always be further forwards than the maximum valid value.
    // Make sure to not return true for (hypothetically) concave shapes
    // When checking both valids, we can check if the ray was shot backwards in the triangle
    return (nearLocation >= 0 && nearLocation <= 1) ||
           (farLocation >= 0 && farLocation <= 1);
  }

   public static bool RayTriangleIntersection(Vector2 rayOrigin, Vector2 rayDirection, FixedSizeList<Vector2> verticies, Vector2 offset) {
    return RayTriangleIntersection(rayOrigin - offset, rayDirection, verticies);
  }
  public static bool RayTriangleIntersection(Vector2 rayOrigin, Vector2 rayDirection, FixedSizeList<Vector2> verticies) {
    float near = 0;
    float far = 0;
    return RayTriangleIntersection(rayOrigin.x, rayOrigin.y, rayDirection.x, rayDirection.y, verticies, ref near, ref far);
  }

  // Fast Ray-Convex Polyhedron Intersection
  // Does not work for concave polygons!
  public static bool RayTriangleIntersection(float rayOriginX, float rayOriginY, float rayDirectionX, float rayDirectionY, FixedSizeList<Vector2> verticies, ref float nearLocation,
    ref float farLocation) {
    // Same algorithm with the vectors unrolled into scalars to avoid Vector2 temporaries.
    nearLocation = float.MinValue;
    farLocation = float.MaxValue;
    var count = verticies.Count;
    var arr = verticies.Array;
    // Work backwards so the winding order doesn't get flipped
    // It doesn't matter where we start, however

    var previousP = arr[count-1];
    for (int i = 0; i < count; i++) {
      // P is the next a point in the polygon.
      var p = arr[i];
      // The normal of the line gotten from the slope of previousP -> p
      var fromX = p.x - previousP.x;
      var fromY = p.y - previousP.y;
      
      // Calculate the dot product between the normal and a vector from the origin to this vertex.
      // If we were independent to the dot product we could compute
      // this prior to ray tracing with linear algebra
      float originToVertexX = p.x - rayOriginX;
      float originToVertexY = p.y - rayOriginY;
      // This is the dot product with the edge normal (fromY, -fromX), written out inline.
      float originToVertexNormalDot = originToVertexX*fromY - originToVertexY*fromX;
      
      // Calculate the dot product of only the two vectors normalized (meaning their magnitude is one)
      // This provides us the cosine of the angle between them, the result ranges from 1 to -1
      // -1 = 180 degrees, 1 = 0 degrees, 0 = 90 degrees
      float rayDirectionNormalAngle = rayDirectionX*fromY - rayDirectionY*fromX;
      
      // Ray direction is orthogonal to the surface normal, meaning the ray is parallel
      if (rayDirectionNormalAngle == 0) {
        // However, since the dot product between origin to vertex is negative, the ray is at the inside of the triangle, follow through
        // If it is positive, it is on the outside of the triangle, so it will never hit
        if (originToVertexNormalDot < 0)
          return false;
      }
      else {
        // Calculates position on the ray where it intersects the line on the normal of the triangles line
        var origin = originToVertexNormalDot / rayDirectionNormalAngle;
        // Origin == 1 when the ray's direction is parallel to the projected triangle's surface normal
        // If the source is facing backwards, it would have the -1 value.
        // If it is facing away from the triangle, it would also be negative
        // More importantly it means that half of the ray will always be clipped out ( as there is value -1 to 0 + 0 to 1 )
        // In any situation, we can't miss to a position further away than the first point (far)
        // If that happens, we know that the ray points away from the triangle.
        
        // Negative rayDirectionNormalAngle means the ray is looking at our surface normal towards our triangle
        if (rayDirectionNormalAngle < 0) {
          if (origin > farLocation)
            return false;
          // The ray is looking towards our line normal, find the closest location to us where it hits on the ray
          nearLocation = Mathf.Max(nearLocation, origin);

        }
        // Positive rayDirectionNormalAngle means the ray is looking away from our surface normal, away from our triangle
        else {
          // Contrary to above, if we hit anywhere before our nearLocation, we know we missed because we can't miss forwards.
          if (origin < nearLocation)
            return false;
          // The ray is behind our triangle, but still possibly intersecting with it on the projected line
          // Store this ray-line-projection position in farLocation
          farLocation = Mathf.Min(farLocation, origin);
        }
      }
      // Prep the next triangle
      previousP = p;
    }
      
    return (nearLocation >= 0 && nearLocation <= 1) ||
           (farLocation >= 0 && farLocation <= 1);
  }

  /// <summary>
  /// Hull points are taken in world space and then converted to Quantum fixed point.
  /// </summary>
  public static FPVector2[] GetFPClockwiseConvexHull(PolygonCollider2D collider) {
    var t = collider.transform;
    var points = collider.points.Select(p => (Vector2)t.TransformPoint(p)).ToArray();
    return GetConvexHull(points).Select(v => new FPVector2(FP.FromFloat_UNSAFE(v.x), FP.FromFloat_UNSAFE(v.y))).ToArray();
  }

  // This is a grayhamsway implementation, works but not correct.
  public static Vector2[] GetConvexHull(this Vector2[] points) {
    Vector2[] hull;
    var indexes = new List<int>();

    // Find the leftmost point as a pivot
    int start = 0;
    for (int i = 1; i < points.Length; i++) {
      if (points[i].x < points[start].x) {
        start = i;
      }
    }

    indexes.Add(start);
    var dir = Vector2.up;
    int current = start;
    int previous = -1;

    while (true) {
      int next = -1;
      float maxAngle = float.MinValue;
      for (int i = 0; i < points.Length; i++) {
        // Skip if this is either of the origin points
        if (i == current || i == previous) continue;
        
        float angle = Vector2.SignedAngle(dir, points[i] - points[current]);
        if (angle <= 90 && angle > maxAngle) {
          next = i;
          maxAngle = angle;
        }
      }

      // The walk ends when it reaches a vertex it has already visited. When that vertex is not the
      // start, only the loop from that vertex on is returned.
      int hullIndex = indexes.IndexOf(next);
      if (hullIndex == -1) {
        indexes.Add(next);
        previous = current;
        current = next;
        dir = points[current] - points[previous];
      }
      else {
        hull = indexes.Select().Skip(hullIndex).Select(points, (p, i) => p[i]).ToArray();
        if (hullIndex != 0)
          Debug.LogWarning($"Didn't return to start total points {points.Length} accumulated indexes {indexes.Count} resulting points {hull.Length}");
        break;
      }
    }
    return hull;
  }

  // Classic Rotating Caliper implementation, O(n^2)
  // The hull has to be clockwise
  // This relies on the hull we are calculating on to be clockwise
  public static Physics2DUtil.Rectangle GetSmallestEnclosingRectangle(this Vector2[] hull) {
    var enclosingRect = new Physics2DUtil.Rectangle(new Vector2(float.MaxValue, float.MaxValue), Vector2.zero, 0);
    bool success = false;
    
    for (int i = 0; i < hull.Length; i++) {
      // Get an edge
      var p = hull[i];
      var q = (hull[(i + 1) % hull.Length] - p).normalized;
      // Get the other two dimensions perpendicular to our current edge
      var r = new Vector2(q.y, -q.x);
      
      // In the edge's perspective, all the points must be in the edge range
      // This doesn't include the perpendicular edges also checked in IntersectsRayDirection
      float minA = 0, maxA = 0, maxB = 0;
      // minA and maxA start at 0 because p itself projects to 0. maxB only grows, because a
      // clockwise hull keeps every point on the +r side.
      for (int j = 0; j < hull.Length; j++) {
        float projectA = Vector2.Dot(q, hull[j] - p);
        float projectB = Vector2.Dot(r, hull[j] - p);
        if (projectA < minA) minA = projectA;
        if (projectA > maxA) maxA = projectA;
        if (projectB > maxB) maxB = projectB;
      }
      
      // Example: an edge span of -1..3 along q and a depth of 2 give extents (2, 1) and an area of
      // 2, which is the half-size product.
      var extents = new Vector2(Mathf.Abs(maxA - minA), maxB) / 2;
      var origin = p + q * minA;
      var corner = origin + q * extents.x * 2f + r * extents.y * 2f;
      var center = origin + (corner-origin)/2f;
      var rect = new Physics2DUtil.Rectangle(extents, center, MathUtil.RadAngleFromDirection(q));
      
      // Zero-area candidates from degenerate edges or collinear hulls are skipped.
      if (enclosingRect.Area() > rect.Area() && rect.Area() > 0) {
        enclosingRect = rect;
        success = true;
      }
    }

    // When every candidate is degenerate, the result is the default rectangle with all values
    // zero.
    if (!success) {
      enclosingRect = default;
    }
    
    return enclosingRect;
  }


  [Serializable]
  public struct Rectangle {
    public Vector2 Extents;
    public Vector2 Center;
    public float Angle;

    public Rectangle(Vector2 extents, Vector2 center, float angle) {
      Extents = extents;
      Center = center;
      Angle = angle;
    }

    public float Area() {
      return Extents.x * Extents.y;
    }
  }
}
