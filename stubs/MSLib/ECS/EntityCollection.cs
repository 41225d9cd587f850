// Stands in for the studio's MS.ECS (local view components by entity id) and its IComponent. Compiled into
// Assembly-CSharp, because a component reads and writes the project's own Quantum.Buffer (004).

/// <summary>A local view component: its state goes to and from a Buffer in a fixed order.</summary>
public interface IComponent
{
    void Release();
    void Read(ref Quantum.Buffer buffer);
    void Write(ref Quantum.Buffer buffer);
    void Reset();
}

namespace MS.ECS
{
    using System.Collections.Generic;

    public class EntityCollection
    {
        public readonly Dictionary<int, IComponent[]> Entities = new Dictionary<int, IComponent[]>();
        public void AddEntity(int id, params IComponent[] components) => Entities.Add(id, components);
    }
}
