/*
 * WalkerEnemy settings asset on top of the enemy base, so it carries a prefab and spawner
 * reference too. Reset creates only the missing pieces, and the extension finds this asset by Id.
 */
using UnityEngine;
using Quantum;
using System;

[CreateAssetMenu(menuName = "Quantum/Assets/EnemySettings/WalkerEnemy", order = 23)]
public class WalkerEnemyAsset : EnemySettingsAsset {
  public WalkerEnemy Settings;
  
  public override AssetObject AssetObject => Settings;
  public override void Reset() {
    if (Settings == null) {
      Settings = new WalkerEnemy();
    }
    // A GUID that is already set survives a reset unchanged.
    if (String.IsNullOrEmpty(Settings.Guid)) {
      Settings.Guid = System.Guid.NewGuid().ToString().ToLowerInvariant();
    }
  }
}

public static class WalkerEnemyAssetExts {
  public static WalkerEnemyAsset GetUnityAsset(this WalkerEnemy data) {
    if (data != null) {
      return UnityDB.FindAsset<WalkerEnemyAsset>(data.Id);
    }
    return null;
  }
}
