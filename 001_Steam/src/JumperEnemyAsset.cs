/*
 * JumperEnemy settings asset built on the enemy base, so it also carries a prefab and spawner
 * reference. Reset only creates what is missing, and the extension looks the asset up by Id.
 */
using UnityEngine;
using Quantum;
using System;

[CreateAssetMenu(menuName = "Quantum/Assets/EnemySettings/JumperEnemy", order = 10)]
public class JumperEnemyAsset : EnemySettingsAsset {
  public JumperEnemy Settings;
  
  public override AssetObject AssetObject => Settings;
  public override void Reset() {
    if (Settings == null) {
      Settings = new JumperEnemy();
    }
    // A GUID that is already set is never overwritten here.
    if (String.IsNullOrEmpty(Settings.Guid)) {
      Settings.Guid = System.Guid.NewGuid().ToString().ToLowerInvariant();
    }
  }
}

public static class JumperEnemyAssetExts {
  public static JumperEnemyAsset GetUnityAsset(this JumperEnemy data) {
    if (data != null) {
      return UnityDB.FindAsset<JumperEnemyAsset>(data.Id);
    }
    return null;
  }
}
