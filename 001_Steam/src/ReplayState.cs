using System;
using DepricatedRetimed.References;
using Photon.Deterministic;
using Quantum;
using Quantum.Retimed.Assets;
using UnityEngine;

/// <summary>
/// The replay state: while the game is in EGameState.Replay it plays the loaded replay file in a
/// QuantumWorld, with the replay overlay shown and the round's course in the log as the play state
/// logs it, until the recorded inputs end, and then leaves the state: the game's round settings are its own
/// again, and with no state below (the start played the replay) the normal start follows, the character selection.
/// </summary>
public class ReplayState : MonoBehaviour, IState
{
  public ReplayFile Replay;
  public IReplaySerializer Serializer = new JsonReplaySerializer();
  public float Speed = 1;
  public QuantumWorld World;
  int _lastTick;
  RoundSettings _gameSettings;

  public int Priority => 0;

  public bool IsActiveDuringState(EGameState state, bool isAllreadyActive) => state == EGameState.Replay;

  public void Init()
  {
    EventOnPlayerDied.OnRaisedFromGame += (e, game) => { if (Mine(game)) Debug.Log($"Player {e.Player.Index} died"); };
    EventShowIngameMessage.OnRaisedFromGame += (e, game) => { if (Mine(game)) Debug.Log($"Message: {e.Message}"); };
    EventRoundEnd.OnRaisedFromGame += (e, game) => { if (Mine(game)) Debug.Log($"Round end: team {e.RoundEndData.WinnerTeamID} wins"); };
  }

  bool Mine(IDeterministicGame game) => World != null && game == World.QuantumGame;

  /// <summary>Reads the replay file at path; a missing or unreadable file, or one without a replay, is logged and false returned.</summary>
  public bool Load(string path)
  {
    try
    {
      using (var stream = System.IO.File.OpenRead(path)) Replay = Serializer.LoadFrom<ReplayFile>(stream);
      // An empty file, null or {} reads as no replay.
      if (Replay?.RuntimeConfig == null) throw new System.IO.InvalidDataException("no replay in the file");
      return true;
    }
    catch (Exception e)
    {
      Replay = null;
      Debug.LogWarning("Could not play replay " + path + ": " + e.Message);
      return false;
    }
  }

  public void StateChange(EGameState previousState, EGameState currentState) { }

  public void StateEnter(EGameState previousState, EGameState currentState)
  {
    var settings = Replay.RuntimeConfig.RoundSettings;
    settings.LevelMode = LevelMode.Replay;
    _gameSettings = Game.Current.PlayRoundSettings;
    // The replayed round is the game's round (QuantumWorld checks the frame's settings against it).
    Game.Current.PlayRoundSettings = settings;
    var level = Game.Assets.LevelSettings.Levels[settings.LevelIndex];
    var camera = Game.Current.References.Camera;
    World = new QuantumWorld(settings, Instantiate(Resources.Load<LevelReferences>(level.ScenePath)), Replay.RuntimeConfig.Map, camera, IngameUI.Create(camera, settings, level.Color), Replay);
    World.UI.ReplayOverlay.SetActive(true);
    World.LocalComponents.OnCreate += PlayState.OnCreate;
    _lastTick = Replay.InputHistory.Length > 0 ? Replay.InputHistory[Replay.InputHistory.Length - 1].Tick : 0;
  }

  public void StateUpdate(UIInput uiInput)
  {
    World.Update(Speed);
    if (World.Session.Tick < _lastTick) return;
    var state = Game.Current.MainState;
    state.Pop();
    if (state.State == EGameState.Invalid) state.Push(EGameState.CharacterSelection);
  }

  public void StateExit(EGameState previousState, EGameState currentState)
  {
    var references = World.References;
    World.Destroy();
    Destroy(references.gameObject);
    World = null;
    Game.Current.PlayRoundSettings = _gameSettings;
  }
}
