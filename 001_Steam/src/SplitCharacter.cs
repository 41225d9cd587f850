/*
 * Pressing S splits this object's mesh into one child GameObject per submesh. Each child gets the
 * mesh recentered, the material at the same index, a 2D polygon collider built from that submesh
 * and a Rigidbody2D. Each child is then pushed away from ForceOrigin.
 */
using UnityEngine;
using UnityEngine.PlayerLoop;

public class SplitCharacter : MonoBehaviour
{
  public Material  material;
  public float     force;
  public Transform ForceOrigin;
  
  public int ColliderSimplification = 0;
  public int MinCollisionPoints = 0;
  
  void Update()
  {
    if (Input.GetKeyDown(KeyCode.S))
    {
      var mesh = GetComponent<MeshFilter>().mesh;
      var materials = GetComponent<MeshRenderer>().sharedMaterials;

      Split(transform, mesh, materials);
    }
  }

  void Split(Transform parent, Mesh mesh, Material[] materials)
  {
    for (int i = 0; i < mesh.subMeshCount; i++)
    {
      var subMesh    = mesh.GetSubmesh(i);
      var subGameObj = new GameObject($"SubMesh {i}");
      subGameObj.transform.SetParent(parent, false);

      var meshFilter = subGameObj.AddComponent<MeshFilter>();
      meshFilter.mesh = subMesh;
      // The offset returned here goes to the collider builder, together with the simplification
      // settings.
      var offset = meshFilter.RepositionToOrigin();

      var meshRenderer = subGameObj.AddComponent<MeshRenderer>();
      // Materials are matched to submeshes by index, so a renderer with fewer materials than
      // submeshes throws.
      meshRenderer.sharedMaterial = materials[i];

      subGameObj.AddPolygonCollider2D(subMesh, offset, ColliderSimplification, MinCollisionPoints);
      
      var rb = subGameObj.AddComponent<Rigidbody2D>();
      // The push points from ForceOrigin toward the child and is scaled to force, applied at
      // ForceOrigin's position. A child at (2,0) with the origin at (0,0) and force 5 gets (5,0).
      rb.AddForceAtPosition((subGameObj.transform.position - ForceOrigin.position).normalized * force, ForceOrigin.position);
    }
  }
}
