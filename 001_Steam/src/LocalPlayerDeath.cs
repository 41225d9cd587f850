using Quantum;

/// <summary>
/// Remembers the death state already applied.
/// </summary>
[LocalComponent(componentTypes: ComponentTypes.PlayerDeath, persistent: true)]
public class LocalPlayerDeath
{
  public DeathState ApplyedState;
}
