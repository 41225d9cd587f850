/*
 * Editor asset wrapping level collider settings. Reset creates the settings object and a lowercase
 * GUID only when they are missing. The extension maps runtime settings to this asset by Id.
 */
using UnityEngine;
using Quantum;
using System;

[CreateAssetMenu(menuName = "Quantum/Assets/LevelCollider", order = 12)]
public class LevelColliderAsset : AssetBase {
  public LevelCollider Settings;
  
  public override AssetObject AssetObject => Settings;
  public override void Reset() {
    if (Settings == null) {
      Settings = new LevelCollider();
    }
    // Existing identifiers are preserved across resets.
    if (String.IsNullOrEmpty(Settings.Guid)) {
      Settings.Guid = System.Guid.NewGuid().ToString().ToLowerInvariant();
    }
  }
}

public static class LevelColliderAssetExts {
  public static LevelColliderAsset GetUnityAsset(this LevelCollider data) {
    if (data != null) {
      return UnityDB.FindAsset<LevelColliderAsset>(data.Id);
    }
    return null;
  }
}
