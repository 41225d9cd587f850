using Quantum;

/// <summary>
/// Local view for a decoil entity.
/// </summary>
[LocalComponent(entityTypes: EntityTypes.Decoil, persistent: true)]
public class LocalDecoil
{
  public int AssetObjectID;
  public DecoilReferences References;
}
