/*
 * Unity asset wrapping a polygon collider. It does not override Reset, so no settings object or
 * GUID is created here.
 */
using UnityEngine;
using Quantum;

[CreateAssetMenuAttribute(menuName = "Quantum/Assets/Physics/Polygon Collider", order = 16)]
public class PolygonColliderAsset : AssetBase {
  public PolygonCollider Settings;
  
  public override AssetObject AssetObject => Settings;
}

public static class PolygonColliderAssetExt {
  public static PolygonColliderAsset GetUnityAsset(this PolygonCollider data) {
    // Null input returns null without a lookup.
    if (data != null) {
      return UnityDB.FindAsset<PolygonColliderAsset>(data.Id);
    }
    return null;
  }
}
