using System;
using System.Collections.Generic;
using Quantum;
using Quantum.Retimed.Assets;
using UnityEngine;

/// <summary>
/// The main scene's root: the current game, its assets, its menu state and the menus' input.
/// </summary>
public class Game : MonoBehaviour
{
  public static Game Current;
  public static AssetsReferences Assets;
  public static GamePool Pool;
  public static event Action DebugOnDrawGizmos;

  public MainSceneReferences References;
  public List<PlayerStartSetting> LocalPlayers = new List<PlayerStartSetting>();
  public RoundSettings PlayRoundSettings;
  public AudioSource MenuMusic;
  public bool PauseOverlayActive;

  public GameStateMachine MainState = new GameStateMachine();
  public UIInput UIInput = new UIInput();

  void OnDrawGizmos()
  {
    DebugOnDrawGizmos?.Invoke();
  }
}
