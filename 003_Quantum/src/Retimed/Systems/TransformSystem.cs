namespace Quantum.Retimed.Systems
{
    /// <summary>
    /// Keeps children on their parent's position; a child whose parent is gone goes with it.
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
                    
                    if (parent == null)
                    {
                        f.DestroyEntity(child);
                        continue;
                    }
                    
                    Entity.GetTransform2D(child)->Position = Entity.GetTransform2DPositionOrDefault(parent);
                }
            }
        }
    }
}
