/*
 * Editor asset holding BombEnemy settings. Reset creates the settings object and a GUID only when
 * they are missing. The extension method maps a runtime BombEnemy back to this asset through its
 * Id.
 */
using UnityEngine;
using Quantum;
using System;

[CreateAssetMenu(menuName = "Quantum/Assets/EnemySettings/BombEnemy", order = 2)]
public class BombEnemyAsset : EnemySettingsAsset {
  public BombEnemy Settings;
  
  public override AssetObject AssetObject => Settings;
  public override void Reset() {
    if (Settings == null) {
      Settings = new BombEnemy();
    }
    if (String.IsNullOrEmpty(Settings.Guid)) {
      Settings.Guid = System.Guid.NewGuid().ToString().ToLowerInvariant();
    }
  }
}

public static class BombEnemyAssetExts {
  public static BombEnemyAsset GetUnityAsset(this BombEnemy data) {
    // A null argument returns null without a lookup.
    if (data != null) {
      return UnityDB.FindAsset<BombEnemyAsset>(data.Id);
    }
    return null;
  }
}
