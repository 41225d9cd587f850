using UnityEngine;

/// <summary>
/// The main scene's root: the current game, its assets, its menu state and the menus' input.
/// </summary>
public class Game : MonoBehaviour
{
  public static Game Current;
  public static AssetsReferences Assets;

  public GameStateMachine MainState = new GameStateMachine();
  public UIInput UIInput = new UIInput();
}
