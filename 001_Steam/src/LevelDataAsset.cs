/*
 * Level data asset. Reset fills in a missing settings object and a missing GUID without touching
 * existing ones, and the extension method resolves the asset from the settings' Id.
 */
using UnityEngine;
using Quantum;
using System;

[CreateAssetMenu(menuName = "Quantum/Assets/LevelData", order = 12)]
public class LevelDataAsset : AssetBase {
  public LevelData Settings;
  
  public override AssetObject AssetObject => Settings;
  public override void Reset() {
    if (Settings == null) {
      Settings = new LevelData();
    }
    // Only a null or empty GUID is replaced.
    if (String.IsNullOrEmpty(Settings.Guid)) {
      Settings.Guid = System.Guid.NewGuid().ToString().ToLowerInvariant();
    }
  }
}

public static class LevelDataAssetExts {
  public static LevelDataAsset GetUnityAsset(this LevelData data) {
    if (data != null) {
      return UnityDB.FindAsset<LevelDataAsset>(data.Id);
    }
    return null;
  }
}
