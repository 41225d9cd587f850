/*
 * Bullet settings asset that also stores values kept only on the Unity side: sorting layer, sort
 * order and trail width. Reset fills in missing settings and a missing GUID, and the extension
 * finds the asset from the settings' Id.
 */
using UnityEngine;
using Quantum;
using System;

[CreateAssetMenuAttribute(menuName = "Quantum/Assets/BulletSetting", order = 2)]
public class BulletSettingAsset : AssetBase {
  public BulletSetting Settings;
  
  public override AssetObject AssetObject => Settings;
  public override void Reset() {
    if (Settings == null) {
      Settings = new BulletSetting();
    }
    // An existing GUID is kept; only a null or empty one is replaced with a new lowercase one.
    if (String.IsNullOrEmpty(Settings.Guid)) {
      Settings.Guid = System.Guid.NewGuid().ToString().ToLowerInvariant();
    }
  }
  [SortingLayer]
  public int SortingLayer;

  public int SortOrder;

  /// <summary>
  /// New assets start with a width of 1.
  /// </summary>
  public float TrailWidth = 1;
}

public static class BulletSettingAssetExts {
  public static BulletSettingAsset GetUnityAsset(this BulletSetting data) {
    if (data != null) {
      return UnityDB.FindAsset<BulletSettingAsset>(data.Id);
    }
    return null;
  }
}
