/*
 * Local player death data that holds only the applied death state.
 */
using Quantum;

[LocalComponent(type: ComponentTypes.PlayerDeath, generateInitializer: true)]
public class LocalPlayerDeath
{
  public DeathState ApplyedState;
}
