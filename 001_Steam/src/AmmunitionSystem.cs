using Quantum;

/// <summary>
/// The simulation's AmmunitionSystem with its view part: a crate shows its ammunition while it is enabled.
/// </summary>
public class AmmunitionSystem : Quantum.Retimed.Systems.AmmunitionSystem
{
  public static unsafe void UpdateAmmunitionDisplay(Frame f, LocalComponents localComponents)
  {
    var crates = f.GetAllAmmunitionCrates();
    while (crates.Next())
    {
      var crate = crates.Current;
      var local = localComponents.GetLocalRespawnableAmmunition(crate->EntityRef);
      var enabled = crate->RespawnableAmmunition.Enabled;
      if (local.Reference != null && local.EnabledApplyed != enabled)
      {
        local.Reference.AmmunitionSprite.enabled = enabled;
        local.Reference.DisabledAmmunitionSprite.enabled = !enabled;
        local.EnabledApplyed = enabled;
      }
    }
  }
}
