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
  /// Resources, the main scene's references, the local players (the connected devices), then a local round.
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
      RoundMode = story ? RoundMode.Story : RoundMode.Single,
      LevelIndex = story ? Assets.LevelSettings.FirstStoryLevel : 0,
    };
    foreach (var device in ReInput.players.Players)
    {
      if (device.controllers.joystickCount > 0 && LocalPlayers.Count < PlayRoundSettings.MaxSlots)
      {
        LocalPlayers.Add(new PlayerStartSetting { DeviceIndex = device.id, BaseSkinID = LocalPlayers.Count % Assets.CharacterSkins.Length, TeamID = LocalPlayers.Count, ColorID = LocalPlayers.Count, Name = "P" + (LocalPlayers.Count + 1) });
      }
    }
    PlayRoundSettings.PlayerCount = LocalPlayers.Count;
    PlayRoundSettings.StationaryCam = UserSettings.StationaryCam || Assets.LevelSettings.Levels[PlayRoundSettings.LevelIndex].StationaryCam;

    MainState.Add(References.Play);
    MainState.Add(References.Replay);
    MainState.Push(EGameState.Play);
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
