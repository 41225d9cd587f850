/*
 * Local ammunition data holding its reference and an enabled flag that Reset sets to true.
 */
using Quantum;

[LocalComponent(type: ComponentTypes.RespawnableAmmunition, generateInitializer: true)]
public class LocalRespawnableAmmunition
{
  public AmmunitionReference Reference;
  
  public bool EnabledApplyed;

  public void Reset()
  {
    EnabledApplyed = true;
  }
}
