/*
 * Raycast movement settings asset. Reset fills in missing settings and a GUID without replacing
 * existing ones, and the extension resolves the asset from the settings' Id.
 */
using UnityEngine;
using Quantum;
using System;

[CreateAssetMenu(menuName = "Quantum/Assets/RaycastMovementSettings", order = 18)]
public class RaycastMovementSettingsAsset : AssetBase {
  public RaycastMovementSettings Settings;
  
  public override AssetObject AssetObject => Settings;
  public override void Reset() {
    if (Settings == null) {
      Settings = new RaycastMovementSettings();
    }
    // Keeping a non-empty GUID means a reset leaves the asset's identity unchanged.
    if (String.IsNullOrEmpty(Settings.Guid)) {
      Settings.Guid = System.Guid.NewGuid().ToString().ToLowerInvariant();
    }
  }
}

public static class RaycastMovementSettingsAssetExts {
  public static RaycastMovementSettingsAsset GetUnityAsset(this RaycastMovementSettings data) {
    if (data != null) {
      return UnityDB.FindAsset<RaycastMovementSettingsAsset>(data.Id);
    }
    return null;
  }
}
