using Quantum;

/// <summary>
/// A part of the menus that the game's state machine shows and hides: it is active in the states
/// for which IsActiveDuringState is true, and higher priorities are handled first.
/// </summary>
public interface IState
{
  int Priority { get; }
  bool IsActiveDuringState(EGameState state, bool isAllreadyActive);
  void Init();
  void StateEnter(EGameState previousState, EGameState currentState);
  void StateExit(EGameState previousState, EGameState currentState);
  void StateChange(EGameState previousState, EGameState currentState);
  void StateUpdate(UIInput uiInput);
}
