/*
 * Navmesh agent config asset. Reset creates missing settings and a GUID but keeps existing ones,
 * and the extension finds the asset from the config's Id.
 */
using UnityEngine;
using Quantum;
using System;

[CreateAssetMenu(menuName = "Quantum/Assets/Physics/NavMesh Agent Config", order = 14)]
public class NavMeshAgentConfigAsset : AssetBase {
  public NavMeshAgentConfig Settings;
  
  public override AssetObject AssetObject => Settings;
  public override void Reset() {
    if (Settings == null) {
      Settings = new NavMeshAgentConfig();
    }
    // A non-empty GUID is left as is, so resetting does not change the asset's identifier.
    if (String.IsNullOrEmpty(Settings.Guid)) {
      Settings.Guid = System.Guid.NewGuid().ToString().ToLowerInvariant();
    }
  }
}

public static class NavMeshAgentConfigAssetExts {
  public static NavMeshAgentConfigAsset GetUnityAsset(this NavMeshAgentConfig data) {
    if (data != null) {
      return UnityDB.FindAsset<NavMeshAgentConfigAsset>(data.Id);
    }
    return null;
  }
}
