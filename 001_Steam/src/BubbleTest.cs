/*
 * Each frame casts Resolution rays evenly around the object's position, shortens each to its first
 * hit within Radius, and updates a fan mesh whose rim points are the ray ends. Arrays, UVs of the
 * center and triangle indices are rebuilt only when Resolution changes. Otherwise only vertices
 * and UVs are rewritten. Gizmos can draw the same rays.
 */
using UnityEngine;

public class BubbleTest : MonoBehaviour
{
  public int Resolution = 4;
  public float Radius = 1;
  public bool ShowRaycastGizmos = false;
  float[] Lenghts;
  Vector2[] Directions;
  public MeshFilter Mesh;
  RaycastHit2D[] hits = new RaycastHit2D[1];

  Vector3[] vertices;
  Vector2[] uvs;
  int[] triangles;

  public int numOfCollisions;

  // Update is called once per frame
  void Update()
  {
    // Lenghts is null on the first frame, and its length differs after Resolution is changed,
    // which also rebuilds the mesh.
    if (Lenghts == null || Lenghts.Length != Resolution)
    {
      RecreateArrays();
    }
    FetchLenghts();
    CreateMesh();
  }

  private void RecreateArrays()
  {
    Lenghts = new float[Resolution];
    Directions = new Vector2[Resolution];

    for ( int i = 0; i < Resolution; i++)
    {
      // Rays are evenly spaced. With Resolution 4 the angles are 0, 90, 180 and 270 degrees.
      Directions[i] = MathUtil.DirectionFromAngle((i / (float)Resolution) * 360);

    }

    Mesh.mesh = new Mesh();
    // Vertex 0 is the fan center and stays at the origin, and vertex i+1 is the end of ray i,
    // hence Resolution + 1 entries.
    vertices = new Vector3[Resolution + 1];
    uvs = new Vector2[Resolution + 1];

    uvs[0].x = 0.5f;
    uvs[0].y = 0.5f;

    triangles = new int[Resolution * 3];
    // Triangle i joins rim i+1, the center and rim i+2. With Resolution 4 this gives (1,0,2),
    // (2,0,3), (3,0,4), and the closing triangle below adds (4,0,1).
    for (int i = 0; i < Lenghts.Length - 1; i++)
    {
      int temp = i * 3;
      triangles[temp] = i + 1;
      triangles[temp + 1] = 0;
      triangles[temp + 2] = i + 2;
    }
    int index = (Lenghts.Length - 1) * 3;
    triangles[index] = Lenghts.Length;
    triangles[index + 1] = 0;
    triangles[index + 2] = 1;

    // Vertices are set before triangles so every triangle index refers to a vertex that already
    // exists on the new mesh.
    Mesh.mesh.vertices = vertices;
    Mesh.mesh.triangles = triangles;
  }

  private void FetchLenghts()
  {
    Vector2 pos = transform.position;
    ContactFilter2D contact = new ContactFilter2D();
    for (int i = 0; i < Resolution; i++)
    {
      Vector2 dir = Directions[i];
      int hitCount = Physics2D.Raycast(pos, dir, contact, hits, Radius);
      if (hitCount == 0)
      {
        // With no hit, the ray keeps its full length, so an open area gives a circle-like polygon
        // of radius Radius.
        Lenghts[i] = Radius;
      }
      else
      {
        Lenghts[i] = hits[0].distance;
      }
    }
  }

  private void CreateMesh()
  {
    for (int i = 0; i < Lenghts.Length; i++)
    {
      vertices[i + 1].x = Directions[i].x * Lenghts[i];
      vertices[i + 1].y = Directions[i].y * Lenghts[i];
      // The UV maps the range -Radius..Radius onto 0..1. A rim point at x = Radius gets u = 1, and
      // the center gets 0.5.
      uvs[i + 1].x = vertices[i + 1].x / (Radius * 2) + 0.5f;
      uvs[i + 1].y = vertices[i + 1].y / (Radius * 2) + 0.5f;
    }
    Mesh.mesh.vertices = vertices;
    Mesh.mesh.uv = uvs;
  }

  private void OnDrawGizmos()
  {
    if (Lenghts != null && ShowRaycastGizmos)
    {
      Gizmos.color = Color.red;
      for (int i = 0; i < Lenghts.Length; i++)
      {
        Vector2 dir = MathUtil.DirectionFromAngle(i / (float)Lenghts.Length * 360);
        Gizmos.DrawRay(transform.position, dir * Lenghts[i]);
      }
    }
  }
}
