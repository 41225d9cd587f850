/*
 * Physics material asset. Reset creates missing settings and a lowercase GUID, leaving existing
 * values alone. The PhysicsMaterialAssetExt extension maps runtime material data back to this
 * asset by Id.
 */
using UnityEngine;
using Quantum;
using System;

[CreateAssetMenuAttribute(menuName = "Quantum/Assets/Physics/Physics Material", order = 16)]
public class PhysicsMaterialAsset : AssetBase {
  public PhysicsMaterial Settings;
  
  public override AssetObject AssetObject => Settings;
  public override void Reset() {
    if (Settings == null) {
      Settings = new PhysicsMaterial();
    }
    // Only an empty or null GUID triggers generation of a new one.
    if (String.IsNullOrEmpty(Settings.Guid)) {
      Settings.Guid = System.Guid.NewGuid().ToString().ToLowerInvariant();
    }
  }
}

public static class PhysicsMaterialAssetExt {
  public static PhysicsMaterialAsset GetUnityAsset(this PhysicsMaterial data) {
    if (data != null) {
      return UnityDB.FindAsset<PhysicsMaterialAsset>(data.Id);
    }
    return null;
  }
}
