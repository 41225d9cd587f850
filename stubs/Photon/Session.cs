// Stand-in for the Photon Quantum engine (Photon.Deterministic): a local deterministic session that
// steps its game at UpdateFPS, polls the joined local players' input every tick and hands on each
// command or player data on the next tick; in replay mode the inputs come from an InputProvider.
// Online play is not available (no communicator connects). Checksum files of replays.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Photon.Deterministic {
  public enum DeterministicGameMode {
    Multiplayer,
    Local,
    Replay
  }

  public class DeterministicSession {
    readonly IDeterministicGame _game;
    readonly InputProvider _replayInputs;
    readonly Queue<DeterministicTickInput>[] _sent;
    readonly Stopwatch _clock = new Stopwatch();
    Double _ticksDue;
    Boolean _started;

    /// <summary>
    /// The game mode is passed as the project's own enum, whose values are those of
    /// DeterministicGameMode.
    /// </summary>
    public DeterministicSession(Enum mode, Byte[] runtimeConfig, DeterministicSessionConfig config, IDeterministicGame game,
                                ICommunicator communicator, InputProvider replayInputs, Int32 inputOffset, Object options) {
      Mode = (DeterministicGameMode)Convert.ToInt32(mode);
      RuntimeConfig = runtimeConfig;
      SessionConfig = config;
      _game = game;
      _replayInputs = replayInputs;
      _sent = Enumerable.Range(0, config.PlayerCount).Select(_ => new Queue<DeterministicTickInput>()).ToArray();
      game.OnSessionStart(this);
    }

    public DeterministicGameMode Mode { get; }
    public Byte[] RuntimeConfig { get; }
    public DeterministicSessionConfig SessionConfig { get; }
    public Int32 Tick { get; private set; }
    public Int32[] LocalPlayerIndices { get; private set; } = new Int32[0];

    public void Join(String userId, Int32 playerSlots, Int32 options) {
      LocalPlayerIndices = Enumerable.Range(0, Math.Min(playerSlots, SessionConfig.PlayerCount)).ToArray();
    }

    /// <summary>Reaches the frame on the next tick without its own; replays ignore local commands.</summary>
    public void SendCommand(Int32 player, DeterministicCommand command) {
      if (Mode != DeterministicGameMode.Replay) {
        _sent[player].Enqueue(new DeterministicTickInput { Command = command, Flags = DeterministicInputFlags.Command });
      }
    }

    public void SendPlayerData(Int32 player, Byte[] data) {
      if (Mode != DeterministicGameMode.Replay) {
        _sent[player].Enqueue(new DeterministicTickInput { Rpc = data });
      }
    }

    /// <summary>Steps by the real time since the last call.</summary>
    public void Update() {
      var elapsed = _clock.IsRunning ? _clock.Elapsed.TotalSeconds : 0;
      _clock.Restart();
      Update((Single)elapsed);
    }

    public void Update(Single deltaTime) {
      if (!_started) {
        _started = true;
        _game.OnGameStart();
      }
      _ticksDue += (Double)deltaTime * SessionConfig.UpdateFPS;
      for (; _ticksDue >= 1; _ticksDue -= 1) {
        Tick++;
        _game.OnSimulate(Mode == DeterministicGameMode.Replay ? _replayInputs.GetInputs(Tick) : LocalInputs());
      }
      _game.OnUpdateDone();
    }

    DeterministicTickInputSet LocalInputs() {
      var set = new DeterministicTickInputSet { Tick = Tick, Inputs = new DeterministicTickInput[SessionConfig.PlayerCount] };
      for (var i = 0; i < set.Inputs.Length; i++) {
        var input = _sent[i].Count > 0 ? _sent[i].Dequeue() : new DeterministicTickInput();
        if (LocalPlayerIndices.Contains(i)) {
          var polled = _game.OnLocalInput(i);
          input.Data = polled.Item0;
          input.Flags |= polled.Item1;
        }
        input.Tick = Tick;
        input.PlayerIndex = i;
        input.Sent = true;
        set.Inputs[i] = input;
      }
      return set;
    }

    public void Destroy() {
      _game.OnDestroy();
    }
  }

  /// <summary>Recorded tick inputs that a replay session plays back (or a game records).</summary>
  public class InputProvider {
    readonly Int32 _playerCount;
    readonly Dictionary<Int32, DeterministicTickInputSet> _ticks = new Dictionary<Int32, DeterministicTickInputSet>();

    public InputProvider(Int32 playerCount) {
      _playerCount = playerCount;
    }

    public void ImportFromList(IEnumerable<DeterministicTickInputSet> inputs) {
      foreach (var set in inputs) _ticks[set.Tick] = set;
    }

    public DeterministicTickInputSet[] ExportToList() => _ticks.Values.OrderBy(set => set.Tick).ToArray();

    /// <summary>A tick that was not recorded has empty inputs.</summary>
    public DeterministicTickInputSet GetInputs(Int32 tick) {
      if (_ticks.TryGetValue(tick, out var set)) return set;
      return new DeterministicTickInputSet {
        Tick = tick,
        Inputs = Enumerable.Range(0, _playerCount).Select(i => new DeterministicTickInput { Tick = tick, PlayerIndex = i, Sent = true }).ToArray()
      };
    }
  }

  /// <summary>Frame checksums recorded with a game, to verify a replay against.</summary>
  [Serializable]
  public class ChecksumFile {
    [Serializable]
    public struct Entry {
      public Int32 Frame;
      public Int64 ChecksumValue;
    }

    public List<Entry> Checksums = new List<Entry>();
  }
}
