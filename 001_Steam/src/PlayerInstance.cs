using Quantum;

/// <summary>
/// Links a character entity to its scene references.
/// </summary>
[LocalComponent(componentTypes:ComponentTypes.Character, persistent:true)]
public class PlayerInstance
{
  public PlayerReferences Player;
  public CharacterReferences Character;
}
