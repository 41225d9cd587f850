/*
 * Unity asset wrapping a Quantum NavMesh. It has no Reset override, so the base no-op runs and
 * Settings gets no default object or GUID here.
 */
using UnityEngine;
using Quantum;

[CreateAssetMenuAttribute(menuName = "Quantum/Assets/NavMeshAsset", order = 14)]
public class NavMeshAsset : AssetBase {
  public NavMesh Settings;
  
  public override AssetObject AssetObject => Settings;
}

public static class NavMeshAssetExts {
  public static NavMeshAsset GetUnityAsset(this NavMesh data) {
    // Returns null for null data without searching.
    if (data != null) {
      return UnityDB.FindAsset<NavMeshAsset>(data.Id);
    }
    return null;
  }
}
