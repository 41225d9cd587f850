using Photon.Deterministic;
using Quantum;
using Quantum.Retimed.Commands;
using Rewired;
using UnityEngine;

/// <summary>
/// The pause of a local round: a local player's pause button sends PauseCommand(true); the round's Pause event
/// shows this menu (EGameState.PauseMenu), from which a device resumes or opens the in-game graphics settings or the
/// gameplay settings. Resume sends PauseCommand(false); the resume countdown runs in EGameState.PauseResume, and
/// its end returns to the play state.
/// </summary>
public class PauseMenu : MonoBehaviour, IState
{
  /// <summary>The Rewired action of the pause button.</summary>
  public const int PauseAction = 11;
  PlayState _play;
  int _player;

  public int Priority => 50;

  public bool IsActiveDuringState(EGameState state, bool isAllreadyActive) => state == EGameState.Play || isAllreadyActive && IsPause(state);

  /// <summary>The states of a paused round, in which the play state goes on.</summary>
  public static bool IsPause(EGameState state) => state == EGameState.PauseMenu || state == EGameState.PauseResume ||
    state == EGameState.IngameGraphicsSettings || state == EGameState.GameplaySettings;

  public void Init()
  {
    _play = Game.Current.References.Play;
    EventPause.OnRaisedFromGame += OnPause;
  }

  public void StateEnter(EGameState previousState, EGameState currentState) => StateChange(previousState, currentState);
  public void StateExit(EGameState previousState, EGameState currentState) => gameObject.SetActive(false);
  public void StateChange(EGameState previousState, EGameState currentState) => gameObject.SetActive(currentState == EGameState.PauseMenu);

  public void StateUpdate(UIInput uiInput)
  {
    var world = _play.World;
    if (Game.Current.MainState.State != EGameState.Play || world == null) return;
    var players = Game.Current.LocalPlayers;
    for (int i = 0; i < players.Count; i++)
    {
      if (ReInput.players.GetPlayer(players[i].DeviceIndex).GetButton(PauseAction))
      {
        _player = world.Session.LocalPlayerIndices[i];
        world.Session.SendCommand(_player, new PauseCommand(true));
      }
    }
  }

  public void Resume()
  {
    _play.World.Session.SendCommand(_player, new PauseCommand(false));
  }

  public void OpenGraphicsSettings() => Game.Current.MainState.Push(EGameState.IngameGraphicsSettings);
  public void OpenGameplaySettings() => Game.Current.MainState.Push(EGameState.GameplaySettings);

  void OnPause(EventPause e, IDeterministicGame game)
  {
    if (_play.World == null || game != _play.World.QuantumGame) return;
    var state = Game.Current.MainState;
    switch (e.Type)
    {
      case PauseType.Pause:
        Debug.Log($"Paused by player {_player}");
        state.Push(EGameState.PauseMenu);
        break;
      case PauseType.ResumeStart:
        Debug.Log("Resume countdown");
        state.Pop();
        state.Push(EGameState.PauseResume);
        break;
      case PauseType.ResumeEnd:
        Debug.Log("Resumed");
        state.Pop();
        break;
    }
  }
}
