/*
 * Local data pairing a player's references with its character references, tied to the player
 * animation component.
 */
using Quantum;

[LocalComponent(type: ComponentTypes.PlayerAnimation, generateInitializer: true)]
public class PlayerInstance
{
  public PlayerReferences Player;
  public CharacterReferences Character;
}
