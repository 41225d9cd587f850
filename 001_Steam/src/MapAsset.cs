/*
 * Unity asset wrapping a Quantum Map. With no Reset override, Settings is neither created nor
 * given a GUID here.
 */
using UnityEngine;
using Quantum;

[CreateAssetMenuAttribute(menuName = "Quantum/Assets/Map", order = 13)]
public class MapAsset : AssetBase {
  public Map Settings;
  
  public override AssetObject AssetObject => Settings;
}

public static class MapAssetExts {
  public static MapAsset GetUnityAsset(this Map data) {
    // Null data short-circuits to null.
    if (data != null) {
      return UnityDB.FindAsset<MapAsset>(data.Id);
    }
    return null;
  }
}
