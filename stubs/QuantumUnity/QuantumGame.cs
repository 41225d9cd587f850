// Stand-in for Photon Quantum's Unity side: the game a session drives (QuantumGame creates the
// project's Frame with the systems of SystemSetup, steps it with the session's inputs and raises the
// frame's events with itself as the game; with RecordingFlags.Input it records each tick's inputs),
// its callbacks, the callback MonoBehaviours and the debug drawing hooks (nothing is drawn).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Photon.Deterministic;
using Quantum;

public unsafe class QuantumGame : IDeterministicGame {
  public class FrameSet {
    public Frame Current;
    /// <summary>Local play has no rollback: the verified frame is the current one.</summary>
    public Frame Verified => Current;
  }

  ChecksumFile _checksums;

  public QuantumGame(QuantumGameCallbacks callbacks) {
    Callbacks = callbacks;
  }

  public QuantumGameCallbacks Callbacks { get; }
  public DeterministicSession Session { get; private set; }
  public FrameSet Frames { get; } = new FrameSet();
  /// <summary>Each simulated tick's inputs, when the runtime config's recording flags hold Input.</summary>
  public InputProvider RecordedInputs { get; private set; }

  public Boolean PlayerIsLocal(PlayerRef player) => Session.LocalPlayerIndices.Contains((Int32)player);
  public IEnumerable<Int32> GetLocalPlayers() => Session.LocalPlayerIndices;

  /// <summary>The player's data reaches the frame on the next tick (OnPlayerDataSet).</summary>
  public void SendPlayerData(Int32 player, RuntimePlayer data) {
    Session.SendPlayerData(player, RuntimePlayer.ToByteArray(data).Concat(BitConverter.GetBytes(0)).ToArray());
  }

  /// <summary>Each recorded frame's checksum is compared once that frame is simulated.</summary>
  public void StartVerifyingChecksums(ChecksumFile file) {
    _checksums = file;
  }

  void IDeterministicGame.OnSessionStart(DeterministicSession session) {
    Session = session;
    var config = RuntimeConfig.FromByteArray(session.RuntimeConfig);
    var simulationConfig = config.SimulationConfig.Instance;
    if ((config.RecordingFlags & RecordingFlags.Input) != 0) RecordedInputs = new InputProvider(session.SessionConfig.PlayerCount);
    var f = new Frame(new FrameContext(), SystemSetup.CreateSystems(config, simulationConfig), config, simulationConfig, session.SessionConfig, session.SessionConfig.UpdateFPS);
    foreach (var system in f.Systems) system.OnInit(f);
    Frames.Current = f;
  }

  void IDeterministicGame.OnGameStart() {
    Callbacks.OnGameStart?.Invoke(this);
    foreach (var callbacks in QuantumCallbacks.Instances.ToArray()) callbacks.OnGameStart(this);
  }

  Photon.Deterministic.Tuple<Byte[], DeterministicInputFlags> IDeterministicGame.OnLocalInput(Int32 player) {
    var polled = Callbacks.OnPollInput != null ? Callbacks.OnPollInput(this, player) : default;
    var input = polled.Item0;
    return Photon.Deterministic.Tuple.Create(MemoryMarshal.AsBytes(new Span<Quantum.Input>(&input, 1)).ToArray(), polled.Item1);
  }

  void IDeterministicGame.OnSimulate(DeterministicTickInputSet inputs) {
    RecordedInputs?.ImportFromList(new[] { inputs });
    var f = Frames.Current;
    f.Number = inputs.Tick;
    f.ClearPlayerCommands();
    foreach (var input in inputs.Inputs) {
      if (input.Data != null) f.SetPlayerInput(input.PlayerIndex, MemoryMarshal.Read<Quantum.Input>(input.Data));
      f.SetPlayerCommand(input.PlayerIndex, input.Command);
      f.SetRawRpc(input.PlayerIndex, input.Rpc);
      f.SetPlayerInputFlags(input.PlayerIndex, input.Flags);
    }
    ((IFrameInternal)f).UpdatePlayerData();
    f.PreSimulatePrepare();
    foreach (var system in f.Systems) {
      if (f.SystemIsEnabled(system.RuntimeIndex)) system.Update(f);
    }
    f.PostSimulateCleanup();
    EventBase.RaiseAll(((IFrameInternal)f).EventHead, this);
    f.Reset();
    foreach (var entry in _checksums?.Checksums.Where(c => c.Frame == f.Number) ?? Enumerable.Empty<ChecksumFile.Entry>()) {
      if (ChecksumFileHelper.LongToULong(entry.ChecksumValue) != f.CalculateChecksum()) Log.Error("Checksum mismatch in frame {0}", f.Number);
    }
  }

  void IDeterministicGame.OnUpdateDone() {
    Callbacks.OnUpdateView?.Invoke(this);
  }

  void IDeterministicGame.OnDestroy() {
    Callbacks.Dispose();
    Frames.Current.Free();
    Frames.Current = null;
  }
}

public class QuantumGameCallbacks : IDisposable {
  public Func<QuantumGame, Int32, Photon.Deterministic.Tuple<Quantum.Input, DeterministicInputFlags>> OnPollInput;
  public Action<QuantumGame> OnUpdateView;
  public Action<QuantumGame> OnGameStart;
  readonly List<IDisposable> _disposables = new List<IDisposable>();

  /// <summary>Disposed with the game.</summary>
  public void AddDisposableObject(IDisposable disposable) => _disposables.Add(disposable);

  public void Dispose() {
    foreach (var disposable in _disposables) disposable.Dispose();
    _disposables.Clear();
  }
}

/// <summary>Draws the simulation's debug shapes; nothing is drawn here.</summary>
public class QuantumGameCallback_DebugDraw : IDisposable {
  public QuantumGameCallback_DebugDraw(QuantumGameCallbacks callbacks) { }
  public void Dispose() { }
}

public static class QuantumGameGizmos {
  public static void OnDrawGizmos(QuantumGame game) { }
}

/// <summary>Scene objects told of each game's start while they are enabled.</summary>
public abstract class QuantumCallbacks : UnityEngine.MonoBehaviour {
  public static readonly List<QuantumCallbacks> Instances = new List<QuantumCallbacks>();

  protected virtual void OnEnable() => Instances.Add(this);
  protected virtual void OnDisable() => Instances.Remove(this);

  public virtual void OnGameStart(QuantumGame game) { }
}
