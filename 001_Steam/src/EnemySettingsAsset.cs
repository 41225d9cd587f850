/*
 * Abstract base for the per-enemy assets, adding a prefab and a spawner reference; each subclass
 * supplies its own Settings and AssetObject. Its lookup returns the base type, so callers must
 * cast to reach a subclass.
 */
using UnityEngine;
using Quantum;

public abstract class EnemySettingsAsset : AssetBase, EnemyReferences.ISettingsPrefab<EnemyReferences> {
  public EnemyReferences Prefab;
  public EnemySpawnerReferences EnemySpawner;
  public EnemyReferences GetPrefab { get { return Prefab; } }
}

public static class EnemySettingsAssetExts {
  public static EnemySettingsAsset GetUnityAsset(this EnemySettings data) {
    if (data != null) {
      return UnityDB.FindAsset<EnemySettingsAsset>(data.Id);
    }
    return null;
  }
}
