/*
 * Local icicle data: its references, plus the color ID, state and bullet hit flag applied to them.
 */
using Quantum;

[LocalComponent(type: EntityTypes.Icicle, generateInitializer: true)]
public class LocalIcicle
{
  public IcicleReferences Reference;

  public int        AppliedColorID;
  public IcicleState StateApplyed;

  public bool AppliedBulletHit;
}
