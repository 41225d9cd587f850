// Stand-in for the Photon Quantum engine: the system base class and the physics step. They name
// the generated Frame, so they are compiled with the simulation code (quantum.code.csproj).
using System;
using Photon.Deterministic;
using Quantum.Core;

namespace Quantum {
  /// <summary>
  /// A simulation system. The engine calls OnInit once, then Update each tick while enabled;
  /// RuntimeIndex is the system's place in the frame's system list.
  /// </summary>
  public abstract class SystemBase {
    public Int32 RuntimeIndex { get; set; }
    public virtual Boolean StartEnabled => true;
    public virtual void OnInit(Frame f) { }
    public virtual void Update(Frame f) { }
    public virtual void OnEnabled(Frame f) { }
    public virtual void OnDisabled(Frame f) { }
  }
}

namespace Quantum.Core {
  /// <summary>
  /// The physics step: registers the frame's dynamic bodies with the scene (for casts and
  /// overlaps), moves the non-kinematic ones by gravity and velocity, pushes them out of the map's
  /// static colliders (bouncing by their restitution) and raises the static collision and trigger
  /// signals.
  /// </summary>
  public abstract unsafe class PhysicsSystemBase : SystemBase {
    public override void Update(Frame f) {
      var scene = f.Scene;
      var gravity = f.SimulationConfig?.Physics.Gravity ?? FPVector2.Zero;
      var dt = f.DeltaTime;
      scene.ClearBodies();
      using (var bodies = f.GetAllDynamicBodies()) {
        for (var i = 0; i < bodies.Count; i++) {
          var transform = Entity.GetTransform2D(bodies[i].Entity);
          if (transform != null) scene.AddBody(bodies[i].Entity, transform, bodies[i].DynamicBody);
        }
        for (var i = 0; i < bodies.Count; i++) {
          var entity = bodies[i].Entity;
          var body = bodies[i].DynamicBody;
          var transform = Entity.GetTransform2D(entity);
          if (transform == null || !body->Enabled || body->IsKinematic) continue;
          body->Velocity = body->Velocity + gravity * body->GravityScale * dt;
          transform->Position = transform->Position + body->Velocity * dt;
          Collide(f, entity, transform, body);
        }
      }
    }

    static void Collide(Frame f, Entity* entity, Transform2D* transform, DynamicBody* body) {
      var colliders = f.Scene.StaticColliders;
      for (var c = 0; c < colliders.Length; c++) {
        var collider = colliders[c];
        if (!Layers.LayersCollide(body->Layer, collider.Layer)) continue;
        if (!DynamicScene.Penetration(transform->Position, transform->Rotation, body->Shape.Type, body->Shape.Box.Extents, body->Shape.Circle.Radius,
                                      collider.Position, collider.Rotation, collider.ShapeType, collider.BoxExtents, collider.CircleRadius,
                                      out var normal, out var depth)) continue;
        var trigger = collider.IsTrigger || body->IsTrigger;
        var manifold = new DynamicScene.Manifold();
        var info = new StaticCollisionInfo(manifold) {
          Entity = entity,
          StaticData = f.Scene.GetStaticData(c),
          ContactNormal = normal,
          ContactPoint = DynamicScene.ContactPoint(transform->Position, transform->Rotation, body->Shape.Type, body->Shape.Box.Extents, body->Shape.Circle.Radius, normal),
          Penetration = depth
        };
        f.Signals.OnStaticContact(info, trigger);
        if (trigger || manifold.Ignore || !f.EntityManifoldFilter.Filter(f, manifold)) continue;
        transform->Position = transform->Position + normal * depth;
        var into = FPVector2.Dot(body->Velocity, normal);
        if (into < 0) {
          body->Velocity = body->Velocity - normal * ((FP._1 + body->Restitution) * into);
        }
      }
    }
  }
}
