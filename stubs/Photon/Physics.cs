// Stand-in for the Photon Quantum engine's 2D physics (Quantum.Core): shapes, the dynamic body
// component, the scene holding the map's static colliders and the frame's dynamic bodies, with ray
// and line casts and shape overlaps computed on the real geometry (circles and rotated boxes).
using System;
using System.Collections.Generic;
using Photon.Deterministic;

namespace Quantum.Core {
  public enum DynamicShapeType {
    None,
    Box,
    Circle,
    Compound
  }

  public struct DynamicShapeBox {
    public FPVector2 Extents;
  }

  public struct DynamicShapeCircle {
    public FP Radius;
  }

  public struct DynamicShape {
    public DynamicShapeType Type;
    public DynamicShapeBox Box;
    public DynamicShapeCircle Circle;

    public static DynamicShape Create(DynamicShapeConfig config) {
      return new DynamicShape {
        Type = config.ColliderType,
        Box = new DynamicShapeBox { Extents = config.BoxExtents },
        Circle = new DynamicShapeCircle { Radius = config.CircleRadius }
      };
    }
  }

  /// <summary>
  /// The physics component. Kinematic bodies are only found by casts and overlaps; dynamic ones are
  /// also moved by the physics step (gravity, velocity, bouncing off static colliders).
  /// </summary>
  public struct DynamicBody {
    public DynamicShape Shape;
    public Int32 Layer;
    public Boolean Enabled;
    public Boolean IsKinematic;
    public Boolean IsTrigger;
    public FPVector2 Velocity;
    public FP GravityScale;
    public FP Restitution;

    public void InitKinematic(DynamicShapeConfig shape) {
      this = default;
      Shape = DynamicShape.Create(shape);
      Enabled = true;
      IsKinematic = true;
    }

    public void InitDynamic(DynamicShapeConfig shape) {
      this = default;
      Shape = DynamicShape.Create(shape);
      Enabled = true;
      GravityScale = 1;
    }
  }

  /// <summary>What a static collider hands on with a hit: its index in the map and its asset.</summary>
  public struct StaticColliderData {
    public AssetObject Asset;
    public Boolean IsTrigger;
  }

  public unsafe struct DynamicHit {
    /// <summary>The hit entity, or null for a static collider.</summary>
    public void* Entity;
    public FPVector2 Point;
    public FPVector2 Normal;
    public StaticColliderData StaticData;
  }

  /// <summary>A pooled list of hits; dispose returns it to the pool.</summary>
  public sealed class DynamicHits : IDisposable {
    [ThreadStatic] static Stack<DynamicHits> _pool;
    readonly List<DynamicHit> _hits = new List<DynamicHit>();

    public Int32 Count => _hits.Count;
    public DynamicHit this[Int32 index] => _hits[index];

    public static DynamicHits Alloc() {
      _pool ??= new Stack<DynamicHits>();
      return _pool.Count > 0 ? _pool.Pop() : new DynamicHits();
    }

    public void Add(DynamicHit hit) => _hits.Add(hit);
    internal void Clear() => _hits.Clear();

    public void Dispose() {
      _hits.Clear();
      _pool ??= new Stack<DynamicHits>();
      _pool.Push(this);
    }
  }

  public unsafe class DynamicScene {
    /// <summary>The contact of a collision; a handler may set Ignore to skip its resolution.</summary>
    public class Manifold {
      public Boolean Ignore;
    }

    [Flags]
    public enum LinecastOptions {
      None = 0,
      SkipNormal = 1 << 0,
      SkipStatic = 1 << 1,
      SkipDynamic = 1 << 2,
      /// <summary>Only the closest hit is returned.</summary>
      StopAtFirstOverlap = 1 << 3,
    }

    [Flags]
    public enum OverlapOptions {
      None = 0,
      SkipNormal = 1 << 0,
      SkipStatic = 1 << 1,
      SkipDynamic = 1 << 2,
    }

    struct Body {
      public void* Entity;
      public Transform2D* Transform;
      public DynamicBody* DynamicBody;
    }

    readonly MapStaticCollider2D[] _static;
    readonly List<Body> _bodies = new List<Body>();

    public DynamicScene(MapStaticCollider2D[] staticColliders) {
      _static = staticColliders ?? new MapStaticCollider2D[0];
    }

    public MapStaticCollider2D[] StaticColliders => _static;

    /// <summary>The physics step registers the frame's bodies here each tick.</summary>
    public void ClearBodies() => _bodies.Clear();
    public void AddBody(void* entity, Transform2D* transform, DynamicBody* body) => _bodies.Add(new Body { Entity = entity, Transform = transform, DynamicBody = body });

    public StaticColliderData GetStaticData(Int32 index) => new StaticColliderData { Asset = _static[index].Asset.Instance, IsTrigger = _static[index].IsTrigger };

    public DynamicHits Linecast(FPVector2 start, FPVector2 end, Int32 layerMask, LinecastOptions options = LinecastOptions.None) {
      var d = end - start;
      return Raycast(start, d, d.Magnitude, layerMask, options);
    }

    /// <summary>
    /// Casts from origin along direction (any length) for distance and returns one hit per collider
    /// crossed, at the point where the ray enters it (the origin itself when it starts inside).
    /// </summary>
    public DynamicHits Raycast(FPVector2 origin, FPVector2 direction, FP distance, Int32 layerMask, LinecastOptions options) {
      var hits = DynamicHits.Alloc();
      var dir = direction.Normalized;
      if (dir == FPVector2.Zero) return hits;
      FP bestT = FP.MaxValue;
      if ((options & LinecastOptions.SkipStatic) == 0) {
        for (var i = 0; i < _static.Length; i++) {
          var c = _static[i];
          if ((layerMask & (1 << c.Layer)) == 0) continue;
          if (RayShape(origin, dir, distance, c.Position, c.Rotation, c.ShapeType, c.BoxExtents, c.CircleRadius, out var t, out var n)) {
            AddHit(hits, null, origin, dir, t, n, GetStaticData(i), options, ref bestT);
          }
        }
      }
      if ((options & LinecastOptions.SkipDynamic) == 0) {
        foreach (var b in _bodies) {
          var body = b.DynamicBody;
          if (!body->Enabled || (layerMask & (1 << body->Layer)) == 0) continue;
          if (RayShape(origin, dir, distance, b.Transform->Position, b.Transform->Rotation, body->Shape.Type, body->Shape.Box.Extents, body->Shape.Circle.Radius, out var t, out var n)) {
            AddHit(hits, b.Entity, origin, dir, t, n, default, options, ref bestT);
          }
        }
      }
      return hits;
    }

    static void AddHit(DynamicHits hits, void* entity, FPVector2 origin, FPVector2 dir, FP t, FPVector2 normal, StaticColliderData data, LinecastOptions options, ref FP bestT) {
      var hit = new DynamicHit {
        Entity = entity,
        Point = origin + dir * t,
        Normal = (options & LinecastOptions.SkipNormal) == 0 ? normal : default,
        StaticData = data
      };
      if ((options & LinecastOptions.StopAtFirstOverlap) == 0) {
        hits.Add(hit);
      } else if (t < bestT) {
        // Only the closest hit is kept.
        hits.Clear();
        hits.Add(hit);
        bestT = t;
      }
    }

    /// <summary>The point of a shape furthest against the normal (its deepest point in a contact).</summary>
    public static FPVector2 ContactPoint(FPVector2 position, FP rotation, DynamicShapeType type, FPVector2 extents, FP radius, FPVector2 normal) {
      if (type == DynamicShapeType.Circle) return position - normal * radius;
      var x = Rotate(new FPVector2(1, 0), rotation);
      var y = Rotate(new FPVector2(0, 1), rotation);
      var sx = FPVector2.Dot(x, normal) > 0 ? extents.X : -extents.X;
      var sy = FPVector2.Dot(y, normal) > 0 ? extents.Y : -extents.Y;
      return position - x * sx - y * sy;
    }

    static FPVector2 Rotate(FPVector2 v, FP radians) {
      if (radians == 0) return v;
      var c = FPMath.Cos(radians);
      var s = FPMath.Sin(radians);
      return new FPVector2(v.X * c - v.Y * s, v.X * s + v.Y * c);
    }

    /// <summary>Ray (normalized dir) against a circle or rotated box; t is the distance to the entry point.</summary>
    public static Boolean RayShape(FPVector2 origin, FPVector2 dir, FP distance, FPVector2 center, FP rotation, DynamicShapeType type, FPVector2 extents, FP radius, out FP t, out FPVector2 normal) {
      t = 0;
      normal = default;
      if (type == DynamicShapeType.Circle) {
        var m = origin - center;
        var c = FPVector2.Dot(m, m) - radius * radius;
        if (c <= 0) {
          normal = new FPVector2(-dir.X, -dir.Y);
          return true;
        }
        var b = FPVector2.Dot(m, dir);
        if (b > 0) return false;
        var disc = b * b - c;
        if (disc < 0) return false;
        t = -b - FPMath.Sqrt(disc);
        if (t < 0) t = 0;
        if (t > distance) return false;
        normal = (origin + dir * t - center).Normalized;
        return true;
      }
      if (type != DynamicShapeType.Box) return false;
      // Slab test in the box's own space.
      var o = Rotate(origin - center, -rotation);
      var d = Rotate(dir, -rotation);
      FP tMin = 0;
      FP tMax = distance;
      var axis = -1;
      FP axisSign = 0;
      for (var a = 0; a < 2; a++) {
        var oa = a == 0 ? o.X : o.Y;
        var da = a == 0 ? d.X : d.Y;
        var ea = a == 0 ? extents.X : extents.Y;
        if (da == 0) {
          if (oa < -ea || oa > ea) return false;
          continue;
        }
        var t1 = (-ea - oa) / da;
        var t2 = (ea - oa) / da;
        FP sign = -1;
        if (t1 > t2) {
          var tmp = t1; t1 = t2; t2 = tmp;
          sign = 1;
        }
        if (t1 > tMin) {
          tMin = t1;
          axis = a;
          axisSign = sign;
        }
        if (t2 < tMax) tMax = t2;
        if (tMin > tMax) return false;
      }
      t = tMin;
      if (axis < 0) {
        // The origin lies inside the box.
        normal = new FPVector2(-dir.X, -dir.Y);
        return true;
      }
      normal = Rotate(axis == 0 ? new FPVector2(axisSign, 0) : new FPVector2(0, axisSign), rotation);
      return true;
    }

    /// <summary>
    /// Overlap of shape A with shape B; normal is the unit direction to move A out of B by depth.
    /// Circles and rotated boxes are supported.
    /// </summary>
    public static Boolean Penetration(FPVector2 posA, FP rotA, DynamicShapeType typeA, FPVector2 extA, FP radA,
                                      FPVector2 posB, FP rotB, DynamicShapeType typeB, FPVector2 extB, FP radB,
                                      out FPVector2 normal, out FP depth) {
      normal = default;
      depth = 0;
      if (typeA == DynamicShapeType.Circle && typeB == DynamicShapeType.Circle) {
        var d = posA - posB;
        var r = radA + radB;
        var sq = d.SqrMagnitude;
        if (sq >= r * r) return false;
        var len = FPMath.Sqrt(sq);
        normal = len > 0 ? new FPVector2(d.X / len, d.Y / len) : new FPVector2(0, 1);
        depth = r - len;
        return true;
      }
      if (typeA == DynamicShapeType.Circle && typeB == DynamicShapeType.Box) {
        return CircleBox(posA, radA, posB, rotB, extB, out normal, out depth);
      }
      if (typeA == DynamicShapeType.Box && typeB == DynamicShapeType.Circle) {
        if (!CircleBox(posB, radB, posA, rotA, extA, out normal, out depth)) return false;
        normal = new FPVector2(-normal.X, -normal.Y);
        return true;
      }
      if (typeA == DynamicShapeType.Box && typeB == DynamicShapeType.Box) {
        return BoxBox(posA, rotA, extA, posB, rotB, extB, out normal, out depth);
      }
      return false;
    }

    static Boolean CircleBox(FPVector2 c, FP r, FPVector2 boxPos, FP boxRot, FPVector2 ext, out FPVector2 normal, out FP depth) {
      normal = default;
      depth = 0;
      var local = Rotate(c - boxPos, -boxRot);
      var clamped = new FPVector2(FPMath.Clamp(local.X, -ext.X, ext.X), FPMath.Clamp(local.Y, -ext.Y, ext.Y));
      var diff = local - clamped;
      var sq = diff.SqrMagnitude;
      if (sq > 0) {
        if (sq >= r * r) return false;
        var len = FPMath.Sqrt(sq);
        normal = Rotate(new FPVector2(diff.X / len, diff.Y / len), boxRot);
        depth = r - len;
        return true;
      }
      // The centre is inside the box: leave by the nearest face.
      var dx = ext.X - FPMath.Abs(local.X);
      var dy = ext.Y - FPMath.Abs(local.Y);
      if (dx < dy) {
        normal = Rotate(new FPVector2(local.X < 0 ? -1 : 1, 0), boxRot);
        depth = dx + r;
      } else {
        normal = Rotate(new FPVector2(0, local.Y < 0 ? -1 : 1), boxRot);
        depth = dy + r;
      }
      return true;
    }

    static Boolean BoxBox(FPVector2 posA, FP rotA, FPVector2 extA, FPVector2 posB, FP rotB, FPVector2 extB, out FPVector2 normal, out FP depth) {
      // Separating axis test on the four face normals.
      normal = default;
      depth = FP.MaxValue;
      var axA0 = Rotate(new FPVector2(1, 0), rotA);
      var axA1 = Rotate(new FPVector2(0, 1), rotA);
      var axB0 = Rotate(new FPVector2(1, 0), rotB);
      var axB1 = Rotate(new FPVector2(0, 1), rotB);
      var d = posA - posB;
      for (var i = 0; i < 4; i++) {
        var axis = i == 0 ? axA0 : i == 1 ? axA1 : i == 2 ? axB0 : axB1;
        var ra = extA.X * FPMath.Abs(FPVector2.Dot(axA0, axis)) + extA.Y * FPMath.Abs(FPVector2.Dot(axA1, axis));
        var rb = extB.X * FPMath.Abs(FPVector2.Dot(axB0, axis)) + extB.Y * FPMath.Abs(FPVector2.Dot(axB1, axis));
        var dist = FPVector2.Dot(d, axis);
        var overlap = ra + rb - FPMath.Abs(dist);
        if (overlap <= 0) return false;
        if (overlap < depth) {
          depth = overlap;
          normal = dist < 0 ? new FPVector2(-axis.X, -axis.Y) : axis;
        }
      }
      return true;
    }
  }

  // The 3D, animator and navigation parts of the engine are named by the generated code but not used.
  public class DynamicScene3D {
    public class Manifold3D {
      public Boolean Ignore;
    }
  }

  public struct DynamicBody3D { }
  public struct NavMeshAgent { }
  public struct NavMeshAgentSteeringData { }
  public struct NavMeshAgentAvoidanceData { }

  public class AnimatorUpdater {
    public void Update(FP deltaTime) { }
  }

  public class NavMeshUpdater { }
}
