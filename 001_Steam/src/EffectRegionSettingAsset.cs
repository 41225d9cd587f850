/*
 * Editor asset for effect region settings. Reset builds the settings object and a GUID only when
 * they are absent, and the extension maps runtime settings to this asset by Id.
 */
using UnityEngine;
using Quantum;
using System;

[CreateAssetMenuAttribute(menuName = "Quantum/Assets/EffectRegionSetting", order = 5)]
public class EffectRegionSettingAsset : AssetBase {
  public EffectRegionSetting Settings;
  
  public override AssetObject AssetObject => Settings;
  public override void Reset() {
    if (Settings == null) {
      Settings = new EffectRegionSetting();
    }
    // Leaves a non-empty GUID untouched, so resetting keeps the asset's existing identifier.
    if (String.IsNullOrEmpty(Settings.Guid)) {
      Settings.Guid = System.Guid.NewGuid().ToString().ToLowerInvariant();
    }
  }
}

public static class EffectRegionSettingAssetExts {
  public static EffectRegionSettingAsset GetUnityAsset(this EffectRegionSetting data) {
    if (data != null) {
      return UnityDB.FindAsset<EffectRegionSettingAsset>(data.Id);
    }
    return null;
  }
}
