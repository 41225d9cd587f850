/*
 * FlyerEnemy settings asset that inherits the prefab and spawner fields from the enemy base. Reset
 * fills in missing settings and a GUID, and the extension finds this asset by the settings' Id.
 */
using UnityEngine;
using Quantum;
using System;

[CreateAssetMenu(menuName = "Quantum/Assets/EnemySettings/FlyerEnemy", order = 6)]
public class FlyerEnemyAsset : EnemySettingsAsset {
  public FlyerEnemy Settings;
  
  public override AssetObject AssetObject => Settings;
  public override void Reset() {
    if (Settings == null) {
      Settings = new FlyerEnemy();
    }
    // Keeps a non-empty GUID, so a repeated reset does not change the identifier.
    if (String.IsNullOrEmpty(Settings.Guid)) {
      Settings.Guid = System.Guid.NewGuid().ToString().ToLowerInvariant();
    }
  }
}

public static class FlyerEnemyAssetExts {
  public static FlyerEnemyAsset GetUnityAsset(this FlyerEnemy data) {
    if (data != null) {
      return UnityDB.FindAsset<FlyerEnemyAsset>(data.Id);
    }
    return null;
  }
}
