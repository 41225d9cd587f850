using System;
using System.Collections.Generic;
using Quantum;
using Quantum.Retimed.Assets;
using Rewired;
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

  void Awake()
  {
    Current = this;
  }

  /// <summary>
  /// The start: the assets, the user settings (command line and ini), the game settings and the asset DB from
  /// Resources, the main scene's references, then the character selection (its devices become the local players),
  /// or the replay file named on the command line.
  /// </summary>
  void Start()
  {
    Assets = Resources.Load<AssetsReferences>("AssetsReferences");
    Pool = new GamePool(Assets, transform);
    UserSettings.Init();
    UnityDB.Init();
    Resources.Load<GameSettingsScriptableObject>("GameSettings").UnpackAndInit();
    References.Init();

    var story = UserSettings.StoryModeOnly;
    PlayRoundSettings = new RoundSettings
    {
      LevelMode = LevelMode.Local,
      TeamMode = UserSettings.TeamMode,
      RoundMode = story ? RoundMode.Story : UserSettings.RoundMode,
      TournamentRules = UserSettings.TournamentMode,
      BOxTargetRoundWins = UserSettings.BoxTargetRoundWins,
      LevelIndex = story ? Assets.LevelSettings.FirstStoryLevel : 0,
      CharacterSelection = true,
    };

    MainState.Add(References.CharacterSelection);
    MainState.Add(References.Play);
    MainState.Add(References.Replay);
    MainState.Add(References.Pause);
    MainState.Add(References.GraphicSettings);
    MainState.Add(References.GameplaySettings);
    MainState.Add(References.IngameSettingsBackground);
    if (UserSettings.Replay != "" && References.Replay.Load(UserSettings.Replay))
    {
      MainState.Push(EGameState.Replay);
      return;
    }
    MainState.Push(EGameState.CharacterSelection);
  }

  void Update()
  {
    MainState.Update(UIInput);
  }

  void OnApplicationQuit()
  {
    Analytics.Instance.SessionEnd();
  }

  void OnDrawGizmos()
  {
    DebugOnDrawGizmos?.Invoke();
  }
}
