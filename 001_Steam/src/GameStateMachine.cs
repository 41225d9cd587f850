using System.Collections.Generic;
using Quantum;

/// <summary>
/// The menus' states as a stack: the top is the current state, and the states below it stay
/// known (HasState), e.g. quick play under the play state. On each change every IState is told,
/// highest priority first, whether it enters, stays (change) or exits.
/// </summary>
public class GameStateMachine
{
  readonly List<EGameState> _states = new List<EGameState>();
  readonly List<IState> _handlers = new List<IState>();
  readonly List<bool> _active = new List<bool>();

  public EGameState State => _states.Count > 0 ? _states[_states.Count - 1] : EGameState.Invalid;

  public bool HasState(EGameState state)
  {
    return _states.Contains(state);
  }

  public void Add(IState handler)
  {
    int index = 0;
    while (index < _handlers.Count && _handlers[index].Priority >= handler.Priority) index++;
    _handlers.Insert(index, handler);
    _active.Insert(index, false);
    handler.Init();
  }

  public void Push(EGameState state)
  {
    var previous = State;
    _states.Add(state);
    Change(previous);
  }

  public void Pop()
  {
    var previous = State;
    _states.RemoveAt(_states.Count - 1);
    Change(previous);
  }

  public void Update(UIInput input)
  {
    for (int i = 0; i < _handlers.Count; i++)
    {
      if (_active[i]) _handlers[i].StateUpdate(input);
    }
  }

  void Change(EGameState previous)
  {
    var current = State;
    for (int i = 0; i < _handlers.Count; i++)
    {
      bool wasActive = _active[i];
      bool isActive = _handlers[i].IsActiveDuringState(current, wasActive);
      _active[i] = isActive;
      if (isActive && !wasActive) _handlers[i].StateEnter(previous, current);
      else if (!isActive && wasActive) _handlers[i].StateExit(previous, current);
      else if (isActive) _handlers[i].StateChange(previous, current);
    }
  }
}
