/*
 * Pairs decoil effect settings with a DecoilReferences prefab, exposed through the ISettingsPrefab
 * GetPrefab property. Reset supplies missing settings and a fresh GUID, and the extension resolves
 * the asset from the settings' Id.
 */
using UnityEngine;
using Quantum;
using System;

[CreateAssetMenu(menuName = "Quantum/Assets/DecoilEffect", order = 4)]
public class DecoilEffectAsset : AssetBase, EnemyReferences.ISettingsPrefab<DecoilReferences> {
  public DecoilEffect Settings;
  public DecoilReferences Decoil;
  
  public override AssetObject AssetObject => Settings;
  public override void Reset() {
    if (Settings == null) {
      Settings = new DecoilEffect();
    }
    if (String.IsNullOrEmpty(Settings.Guid)) {
      Settings.Guid = System.Guid.NewGuid().ToString().ToLowerInvariant();
    }
  }
  /// <summary>
  /// Returns the serialized Decoil field unchanged, so it is null when no prefab was assigned.
  /// </summary>
  public DecoilReferences GetPrefab { get { return Decoil; } }
}

public static class DecoilEffectAssetExts {
  public static DecoilEffectAsset GetUnityAsset(this DecoilEffect data) {
    if (data != null) {
      return UnityDB.FindAsset<DecoilEffectAsset>(data.Id);
    }
    return null;
  }
}
