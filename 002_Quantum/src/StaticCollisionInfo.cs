/*
 * Holds contact data between an entity and a static collider, and wraps either a 2D or a 3D
 * manifold so that its Ignore flag is toggled through one property.
 */
using Quantum.Core;
using Core = Quantum.Core;
using Photon.Deterministic;

namespace Quantum {
  public struct StaticCollisionInfo {

    public unsafe Entity* Entity;
    public StaticColliderData StaticData;
    public FPVector2 ContactPoint;
    public FPVector2 ContactNormal;
    public FPVector3 ContactPoint3D;
    public FPVector3 ContactNormal3D;
    public FP Penetration;
    private Core.DynamicScene.Manifold _m;
    private Core.DynamicScene3D.Manifold3D _m3D;

    /// <summary>
    /// Reads the 2D manifold when it is present, otherwise the 3D one; the setter writes to
    /// whichever manifold is non-null.
    /// </summary>
    public bool IgnoreCollision {
      get {
        return (_m != null) ? _m.Ignore : _m3D.Ignore;
      }
      set {
        if (_m != null)
          _m.Ignore = value;
        if (_m3D != null)
          _m3D.Ignore = value;
      }
    }

    public StaticCollisionInfo(Core.DynamicScene.Manifold m) : this() {
      _m = m;
    }
    public StaticCollisionInfo(Core.DynamicScene3D.Manifold3D m) : this() {
      _m3D = m;
    }
  }

}
