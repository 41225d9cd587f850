/*
 * Neither field is saved with the asset, so both stay null until code assigns them.
 */
using Quantum;
using UnityEngine;

public class EntityPrefabAsset : AssetBase {
  [System.NonSerialized] public EntityPrefab     Settings;
  [System.NonSerialized] public EntityPrefabRoot Prefab;
  public override AssetObject AssetObject => Settings;
}
