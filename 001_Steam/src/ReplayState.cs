using DepricatedRetimed.References;
using Quantum;
using Quantum.Retimed.Assets;
using UnityEngine;

/// <summary>
/// The replay state: while the game is in EGameState.Replay it plays the replay file at FilePath,
/// loaded through the serializer, in a QuantumWorld until the recorded inputs end, and then leaves
/// the state.
/// </summary>
public class ReplayState : MonoBehaviour, IState
{
  public string FilePath;
  public IReplaySerializer Serializer = new JsonReplaySerializer();
  public float Speed = 1;
  public QuantumWorld World;
  int _lastTick;

  public int Priority => 0;

  public bool IsActiveDuringState(EGameState state, bool isAllreadyActive) => state == EGameState.Replay;

  public void Init() { }
  public void StateChange(EGameState previousState, EGameState currentState) { }

  public void StateEnter(EGameState previousState, EGameState currentState)
  {
    ReplayFile replay;
    using (var stream = System.IO.File.OpenRead(FilePath)) replay = Serializer.LoadFrom<ReplayFile>(stream);
    var settings = replay.RuntimeConfig.RoundSettings;
    settings.LevelMode = LevelMode.Replay;
    var level = Game.Assets.LevelSettings.Levels[settings.LevelIndex];
    var camera = Game.Current.References.Camera;
    World = new QuantumWorld(settings, Instantiate(Resources.Load<LevelReferences>(level.ScenePath)), replay.RuntimeConfig.Map, camera, IngameUI.Create(camera, settings, level.Color), replay);
    _lastTick = replay.InputHistory.Length > 0 ? replay.InputHistory[replay.InputHistory.Length - 1].Tick : 0;
  }

  public void StateUpdate(UIInput uiInput)
  {
    World.Update(Speed);
    if (World.Session.Tick >= _lastTick) Game.Current.MainState.Pop();
  }

  public void StateExit(EGameState previousState, EGameState currentState)
  {
    var references = World.References;
    World.Destroy();
    Destroy(references.gameObject);
    World = null;
  }
}
