using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Mesh helpers for breaking a mesh into pieces.
/// </summary>
public static class MeshExtensions
{
  /// <summary>
  /// A new mesh with the triangles of one submesh and only the vertices they use.
  /// </summary>
  public static Mesh GetSubmesh(this Mesh mesh, int index)
  {
    var triangles = mesh.GetTriangles(index);
    var map = new Dictionary<int, int>();
    var vertices = new List<Vector3>();
    var uvs = new List<Vector2>();
    var result = new int[triangles.Length];
    for (int i = 0; i < triangles.Length; i++)
    {
      int v = triangles[i];
      if (!map.TryGetValue(v, out int n))
      {
        map[v] = n = vertices.Count;
        vertices.Add(mesh.vertices[v]);
        if (v < mesh.uv.Length) uvs.Add(mesh.uv[v]);
      }
      result[i] = n;
    }
    return new Mesh { vertices = vertices.ToArray(), uv = uvs.ToArray(), triangles = result };
  }

  /// <summary>
  /// Gives the filter a copy of its mesh centred on its bounds and moves the transform by the centre, so the
  /// piece stays in place; returns the centre.
  /// </summary>
  public static Vector3 RepositionToOrigin(this MeshFilter filter)
  {
    var mesh = filter.mesh;
    var vertices = (Vector3[])mesh.vertices.Clone();
    if (vertices.Length == 0) return Vector3.zero;
    Vector3 min = vertices[0], max = vertices[0];
    foreach (var v in vertices)
    {
      min = Vector3.Min(min, v);
      max = Vector3.Max(max, v);
    }
    var center = (min + max) * 0.5f;
    for (int i = 0; i < vertices.Length; i++) vertices[i] -= center;
    filter.mesh = new Mesh { vertices = vertices, uv = mesh.uv, triangles = mesh.triangles };
    filter.transform.localPosition += center;
    return center;
  }

  /// <summary>
  /// Adds a polygon collider around the mesh's convex outline, shifted back by the offset the mesh was moved
  /// by. Every (simplification + 1)-th outline point is kept while at least minPoints remain.
  /// </summary>
  public static PolygonCollider2D AddPolygonCollider2D(this GameObject gameObject, Mesh mesh, Vector3 offset, int simplification, int minPoints)
  {
    var hull = Physics2DUtil.GetConvexHull(System.Array.ConvertAll(mesh.vertices, v => (Vector2)v));
    int step = simplification + 1;
    while (step > 1 && (hull.Length + step - 1) / step < minPoints) step--;
    var points = new List<Vector2>();
    for (int i = 0; i < hull.Length; i += step) points.Add(hull[i]);
    var collider = gameObject.AddComponent<PolygonCollider2D>();
    collider.points = points.ToArray();
    collider.offset = -(Vector2)offset;
    return collider;
  }
}
