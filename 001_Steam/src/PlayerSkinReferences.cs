/// <summary>
/// The view assets behind a player's skin: character, its sub skin and its colour.
/// </summary>
public struct PlayerSkinReferences
{
  public CharacterBaseSkinSettings BaseSkin;
  public Subskin Subskin;
  public ColorSkin Color;
}
