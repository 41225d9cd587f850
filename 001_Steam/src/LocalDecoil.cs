/*
 * Local data for the decoil entity type: an asset object ID and its references.
 */
using Quantum;

[LocalComponent(type: EntityTypes.Decoil, generateInitializer: true)]
public class LocalDecoil
{
  public int AssetObjectID;
  public DecoilReferences References;
}
