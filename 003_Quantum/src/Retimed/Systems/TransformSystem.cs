namespace Quantum.Retimed.Systems
{
    /// <summary>
    /// Empty system with no per-frame work.
    /// </summary>
    public class TransformSystem : SystemBase
    {
        
    }
}
