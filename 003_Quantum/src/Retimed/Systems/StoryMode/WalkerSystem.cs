namespace Quantum.Retimed.Systems.StoryMode
{
    /// <summary>
    /// Declares no members; only SystemBase behaviour applies.
    /// </summary>
    public class WalkerSystem : SystemBase
    {
    }
}
