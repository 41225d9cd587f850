/*
 * Unity asset wrapping a 3D terrain collider. With no Reset override, neither a settings object
 * nor a GUID is created here.
 */
using UnityEngine;
using Quantum;

[CreateAssetMenuAttribute(menuName = "Quantum/Assets/Physics/Terrain Collider 3D", order = 20)]
public class TerrainColliderAsset : AssetBase {
  public TerrainCollider Settings;
  
  public override AssetObject AssetObject => Settings;
}

public static class TerrainColliderAssetExt {
  public static TerrainColliderAsset GetUnityAsset(this TerrainCollider data) {
    // A null argument returns null directly.
    if (data != null) {
      return UnityDB.FindAsset<TerrainColliderAsset>(data.Id);
    }
    return null;
  }
}
