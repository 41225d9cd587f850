using Quantum;

/// <summary>
/// Local view for an icicle.
/// </summary>
[LocalComponent(entityTypes: EntityTypes.Icicle, persistent: true)]
public class LocalIcicle
{
  public IcicleReferences Reference;

  public int        AppliedColorID;
  public IcicleState StateApplyed;

  public bool AppliedBulletHit;
}
