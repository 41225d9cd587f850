// Stand-in for Photon Quantum's Unity side: conversions between Unity and fixed-point values, the Unity asset
// database (UnityDB: the AssetBase assets under Resources/DB, found by their simulation asset's Id), the entity
// prefab root, the lookup-table loader (FPMath computes without tables here) and the layer import (Unity's
// layers are not available here).
using System.Collections.Generic;
using Photon.Deterministic;
using Quantum;
using UnityEngine;

public static class QuantumUnityExtensions {
  public static FP ToFP(this float v) => FP.FromFloat_UNSAFE(v);
  public static FPVector2 ToFPVector2(this Vector2 v) => new FPVector2(v.x.ToFP(), v.y.ToFP());
  public static FPVector2 ToFPVector2(this Vector3 v) => new FPVector2(v.x.ToFP(), v.y.ToFP());
  public static Vector2 ToUnityVector2(this FPVector2 v) => new Vector2(v.X.AsFloat, v.Y.AsFloat);
  public static Vector3 ToUnityVector3(this FPVector2 v) => new Vector3(v.X.AsFloat, v.Y.AsFloat, 0);
  /// <summary>A 2D rotation in radians, turned about the z axis.</summary>
  public static Quaternion ToUnityQuaternion(this FP radians) => Quaternion.AngleAxis(radians.AsFloat * Mathf.Rad2Deg, Vector3.forward);
}

public static class FPMathUtils {
  public static void LoadLookupTables(bool force) { }
}

public static class UnityDB {
  static Dictionary<int, AssetBase> _assets;

  public static T FindAsset<T>(int id) where T : AssetBase {
    Load();
    return _assets.TryGetValue(id, out var asset) ? asset as T : null;
  }

  /// <summary>Loads the assets under Resources/DB and adds their simulation assets to the simulation's DB.</summary>
  public static void Init() {
    _assets = null;
    Load();
  }

  static void Load() {
    if (_assets != null) return;
    _assets = new Dictionary<int, AssetBase>();
    foreach (var asset in Resources.LoadAll<AssetBase>("DB")) {
      if (asset.AssetObject == null) continue;
      DB.Add(asset.AssetObject);
      _assets[asset.AssetObject.Id] = asset;
    }
  }
}

public static class SimulationConfigAssetHelper {
  public static void ImportLayersFromUnity(SimulationConfigAsset asset, bool is3D) { }
}

public class EntityPrefabRoot : MonoBehaviour { }
