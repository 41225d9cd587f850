using DepricatedRetimed.References;
using Photon.Deterministic;
using Quantum;
using Quantum.Retimed.Commands;
using Rewired;
using UnityEngine;

/// <summary>
/// The play state: while the game is in EGameState.Play it runs a local round of Game.Current.PlayRoundSettings
/// in a QuantumWorld, and when the round exits, the end-screen action decides what follows: another round, the
/// level selection or the main menu. A local player's device chooses the action (navigate left/right, confirm).
/// </summary>
public class PlayState : MonoBehaviour, IState
{
  public QuantumWorld World;
  EndScreenAction[] _actions;
  EndScreenAction? _exit;
  int _selected;

  public int Priority => 0;

  public bool IsActiveDuringState(EGameState state, bool isAllreadyActive) => state == EGameState.Play || isAllreadyActive && PauseMenu.IsPause(state);

  public void Init()
  {
    EventShowRoundExitActions.OnRaisedFromGame += OnShowRoundExitActions;
    EventRoundExit.OnRaisedFromGame += OnRoundExit;
    EventRoundEnd.OnRaisedFromGame += OnRoundEnd;
    EventOnPlayerDied.OnRaisedFromGame += (e, game) => { if (Mine(game)) Debug.Log($"Player {e.Player.Index} died"); };
    EventShowIngameMessage.OnRaisedFromGame += (e, game) => { if (Mine(game)) Debug.Log($"Message: {e.Message}"); };
  }

  /// <summary>The round's course in the log: players, bullets (shots) and enemies as they appear.</summary>
  public static void OnCreate(EntityRef entity)
  {
    switch (entity.Type)
    {
      case EntityTypes.Player:
      case EntityTypes.Flyer:
      case EntityTypes.Jumper:
      case EntityTypes.Walker:
      case EntityTypes.Bomb:
        Debug.Log($"{entity.Type} {entity.Index} spawned");
        break;
      case EntityTypes.Bullet:
        Debug.Log($"Shot (bullet {entity.Index})");
        break;
    }
  }

  public void StateEnter(EGameState previousState, EGameState currentState) => StartRound();
  public void StateExit(EGameState previousState, EGameState currentState) => EndRound();
  public void StateChange(EGameState previousState, EGameState currentState) { }

  public void StateUpdate(UIInput uiInput)
  {
    World?.Update();
    if (_exit != null) Exit(_exit.Value);
    if (World == null || _actions == null) return;
    for (int i = 0; i < Game.Current.LocalPlayers.Count; i++)
    {
      var device = ReInput.players.GetPlayer(Game.Current.LocalPlayers[i].DeviceIndex);
      if (device.GetNegativeButton(9)) _selected = 0;
      if (device.GetButton(9)) _selected = 1;
      if (device.GetButton(7) && _actions[_selected] != EndScreenAction.None)
      {
        World.Session.SendCommand(World.Session.LocalPlayerIndices[i], new EndScreenActionPressed { Action = _actions[_selected] });
        _actions = null;
        return;
      }
    }
  }

  void StartRound()
  {
    var game = Game.Current;
    var settings = game.PlayRoundSettings;
    var level = Game.Assets.LevelSettings.Levels[settings.LevelIndex];
    var references = Instantiate(Resources.Load<LevelReferences>(level.ScenePath));
    var camera = game.References.Camera;
    World = new QuantumWorld(settings, references, level.Map, camera, IngameUI.Create(camera, settings, level.Color));
    World.LocalComponents.OnCreate += OnCreate;
    Analytics.Instance.RoundStart();
    _actions = null;
    _exit = null;
  }

  void EndRound()
  {
    if (World == null) return;
    if (UserSettings.PreserveReplays) World.SaveReplay();
    var references = World.References;
    World.Destroy();
    Destroy(references.gameObject);
    World = null;
  }

  bool Mine(IDeterministicGame game) => World != null && game == World.QuantumGame;

  void OnRoundEnd(EventRoundEnd e, IDeterministicGame game)
  {
    if (!Mine(game)) return;
    Debug.Log($"Round end: team {e.RoundEndData.WinnerTeamID} wins");
    Analytics.Instance.RoundEnd(World.Settings.PlayerCount, World.Settings.TeamMode);
  }

  void OnShowRoundExitActions(EventShowRoundExitActions e, IDeterministicGame game)
  {
    if (!Mine(game)) return;
    Debug.Log($"End screen actions: {e.Left}, {e.Right}");
    _actions = new[] { e.Left, e.Right };
    _selected = 1;
    World.UI?.ShowNextActions(e.Left, e.Right, false);
  }

  void OnRoundExit(EventRoundExit e, IDeterministicGame game)
  {
    if (Mine(game)) _exit = e.Action;
  }

  /// <summary>After the world's update, since the world is destroyed here.</summary>
  unsafe void Exit(EndScreenAction action)
  {
    Debug.Log($"Round exit: {action}");
    // RoundSystem.EndRound wrote the match's record into the frame's copy of the settings: the match's next round
    // (in the play state or after the level selection) starts from it, a championship's on its next pick; after a
    // finished match a new one starts, with no bans or picks.
    var f = World.QuantumGame.Frames.Current;
    var settings = Game.Current.PlayRoundSettings = f.RuntimeConfig.RoundSettings;
    if (f.Global->Round.EndData.MatchFinished)
    {
      settings.NumberOfRoundsPlayed = 0;
      System.Array.Clear(settings.RoundScores);
      System.Array.Clear(settings.PlayedLevels);
      System.Array.Clear(settings.BannedAndSelectedLevels);
    }
    var next = System.Array.IndexOf(settings.BannedAndSelectedLevels, settings.NumberOfRoundsPlayed + 1);
    if (next >= 0) settings.LevelIndex = next;
    var state = Game.Current.MainState;
    switch (action)
    {
      case EndScreenAction.AutoContinue:
      case EndScreenAction.Continue:
      case EndScreenAction.NewRound:
        EndRound();
        StartRound();
        break;
      case EndScreenAction.LevelSelection:
        state.Pop();
        break;
      default:
        state.Push(EGameState.MainMenu);
        break;
    }
  }
}
