// Stand-in for the Photon Quantum engine (Quantum namespace): the asset base class and the asset
// database, links by Guid, animation curves, shape configs, the map's static colliders and the
// physics layers.
using System;
using System.Collections.Generic;
using System.Linq;
using Photon.Deterministic;
using Quantum.Core;

namespace Quantum {
  /// <summary>Base of every simulation asset: found by its Guid, or by the Id the DB gives it.</summary>
  [Serializable]
  public abstract class AssetObject {
    public String Guid;
    public Int32 Id;
  }

  /// <summary>The asset database the simulation reads its assets from.</summary>
  public static class DB {
    static readonly Dictionary<String, AssetObject> _byGuid = new Dictionary<String, AssetObject>();
    static readonly List<AssetObject> _byId = new List<AssetObject> { null };

    /// <summary>Adds an asset; an asset without Id gets the next free one.</summary>
    public static void Add(AssetObject asset) {
      if (asset.Id <= 0) asset.Id = _byId.Count;
      while (_byId.Count <= asset.Id) _byId.Add(null);
      _byId[asset.Id] = asset;
      if (!String.IsNullOrEmpty(asset.Guid)) _byGuid[asset.Guid] = asset;
    }

    /// <summary>Empties the DB; its assets lose their Ids, so that added again they take free ones.</summary>
    public static void Clear() {
      foreach (var asset in _byId) if (asset != null) asset.Id = 0;
      _byGuid.Clear();
      _byId.Clear();
      _byId.Add(null);
    }

    public static T FindAsset<T>(String guid) where T : AssetObject {
      return guid != null && _byGuid.TryGetValue(guid, out var asset) ? asset as T : null;
    }

    public static T FindAsset<T>(Int32 id) where T : AssetObject {
      return id > 0 && id < _byId.Count ? _byId[id] as T : null;
    }

    public static List<T> FindAllAssets<T>() where T : AssetObject => _byId.OfType<T>().ToList();
  }

  /// <summary>A polygon collider asset: its vertices and the outward normals of its edges.</summary>
  [Serializable]
  public class PolygonCollider : AssetObject {
    public FPVector2[] Vertices;
    public FPVector2[] Normals;
  }

  [Serializable]
  public class PhysicsMaterial : AssetObject {
    public FP Restitution;
    public FP Friction;
  }

  /// <summary>An untyped link to any asset, by Guid.</summary>
  [Serializable]
  public struct AssetLink {
    public String Guid;
    public AssetObject Instance => DB.FindAsset<AssetObject>(Guid);
    public static implicit operator AssetObject(AssetLink link) => link.Instance;
    public static implicit operator AssetLink(AssetObject asset) => new AssetLink { Guid = asset?.Guid };
    public static implicit operator AssetLink(String guid) => new AssetLink { Guid = guid };
  }

  /// <summary>A curve of keys with tangents, evaluated as a cubic Hermite spline and clamped at its ends.</summary>
  [Serializable]
  public class FPAnimationCurve {
    [Serializable]
    public struct Keyframe {
      public FP Time;
      public FP Value;
      public FP InTangent;
      public FP OutTangent;
    }

    public Keyframe[] Keys = new Keyframe[0];

    public FP Evaluate(FP time) {
      if (Keys == null || Keys.Length == 0) return 0;
      if (time <= Keys[0].Time) return Keys[0].Value;
      var last = Keys[Keys.Length - 1];
      if (time >= last.Time) return last.Value;
      var i = 1;
      while (Keys[i].Time < time) i++;
      var k0 = Keys[i - 1];
      var k1 = Keys[i];
      var dt = k1.Time - k0.Time;
      if (dt <= 0) return k1.Value;
      var s = (time - k0.Time) / dt;
      var s2 = s * s;
      var s3 = s2 * s;
      var h00 = 2 * s3 - 3 * s2 + 1;
      var h10 = s3 - 2 * s2 + s;
      var h01 = 3 * s2 - 2 * s3;
      var h11 = s3 - s2;
      return h00 * k0.Value + h10 * dt * k0.OutTangent + h01 * k1.Value + h11 * dt * k1.InTangent;
    }
  }

  /// <summary>The shape of a collider as set in assets: a box by half extents, or a circle.</summary>
  [Serializable]
  public struct DynamicShapeConfig {
    public DynamicShapeType ColliderType;
    public FPVector2 BoxExtents;
    public FP CircleRadius;
  }

  /// <summary>A collider of the map's static geometry.</summary>
  [Serializable]
  public class MapStaticCollider2D {
    public FPVector2 Position;
    public FP Rotation;
    public DynamicShapeType ShapeType;
    public FPVector2 BoxExtents;
    public FP CircleRadius;
    public Int32 Layer;
    public Boolean IsTrigger;
    /// <summary>The collider's own asset (a level collider), handed on in StaticColliderData.</summary>
    public AssetLink Asset;
  }

  /// <summary>The physics layers by name and which layers collide with which.</summary>
  public static class Layers {
    static String[] _names = new String[0];
    static Int32[] _matrix = new Int32[0];

    public static void Init(String[] layers, Int32[] matrix) {
      _names = layers ?? new String[0];
      _matrix = matrix ?? new Int32[0];
    }

    /// <summary>Layers collide unless the matrix says otherwise (an empty matrix lets all collide).</summary>
    public static Boolean LayersCollide(Int32 a, Int32 b) => a < 0 || a >= _matrix.Length || (_matrix[a] & (1 << b)) != 0;
  }
}
