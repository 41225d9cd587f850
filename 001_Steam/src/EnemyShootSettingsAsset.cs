/*
 * Editor asset for enemy shooting settings. Reset creates the settings and a GUID only where
 * missing, and the extension turns runtime settings back into this asset by Id.
 */
using UnityEngine;
using Quantum;
using System;

[CreateAssetMenuAttribute(menuName = "Quantum/Assets/EnemyShootSettings", order = 5)]
public class EnemyShootSettingsAsset : AssetBase {
  public EnemyShootSettings Settings;
  
  public override AssetObject AssetObject => Settings;
  public override void Reset() {
    if (Settings == null) {
      Settings = new EnemyShootSettings();
    }
    // An existing GUID survives a reset; only a null or empty one is generated anew.
    if (String.IsNullOrEmpty(Settings.Guid)) {
      Settings.Guid = System.Guid.NewGuid().ToString().ToLowerInvariant();
    }
  }
}

public static class EnemyShootSettingsAssetExts {
  public static EnemyShootSettingsAsset GetUnityAsset(this EnemyShootSettings data) {
    if (data != null) {
      return UnityDB.FindAsset<EnemyShootSettingsAsset>(data.Id);
    }
    return null;
  }
}
