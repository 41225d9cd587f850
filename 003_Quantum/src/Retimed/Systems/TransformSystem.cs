/*
 * Each frame, every entity with a TransformParent is moved to its stored offset, mapped through
 * the parent's current transform, so it follows the parent in position and rotation. Entities
 * whose parent reference is None are left untouched.
 */
using Quantum.Retimed.Util;

namespace Quantum.Retimed.Systems
{
    /// <summary>
    /// Keeps children at their offset in their parent's space; a child whose parent is gone goes
    /// with it.
    /// </summary>
    public class TransformSystem : SystemBase
    {
        public override unsafe void Update(Frame f)
        {
            using (var children = f.GetAllTransformParents())
            {
                for (var i = 0; i < children.Count; i++)
                {
                    var child = children[i].Entity;
                    var parentRef = children[i].TransformParent->Parent;
                    
                    if (parentRef == EntityRef.None) continue;
                    
                    var parent = f.GetEntity(parentRef);
                    
                    // The reference is set but the parent entity no longer exists, so the child is
                    // destroyed with it rather than left at its last position.
                    if (parent == null)
                    {
                        f.DestroyEntity(child);
                        continue;
                    }
                    
                    var parentTransform = Entity.GetTransform2DOrDefault(parent);
                    var transform = Entity.GetTransform2D(child);
                    // The offset lives in the parent's local space: the position goes through
                    // TransformPoint and the rotation through TransformDirection.
                    transform->Position = parentTransform.TransformPoint(children[i].TransformParent->Offset.Position);
                    transform->Rotation = parentTransform.TransformDirection(children[i].TransformParent->Offset.Rotation);
                }
            }
        }
    }
}
