using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Photon.Deterministic;
using Quantum;
using Quantum.Retimed.Assets;
using Quantum.Retimed.Commands;
using Xunit;
using Assert = Xunit.Assert;

public unsafe class ReplayTests {
  /// <summary>Steps a frame with each tick's inputs, as the game does with a session's.</summary>
  static Frame Play(RuntimeConfig config, DeterministicTickInputSet[] ticks) {
    var f = Simulation.Create(config);
    foreach (var set in ticks) {
      f.ClearPlayerCommands();
      foreach (var input in set.Inputs) {
        f.SetPlayerInput(input.PlayerIndex, MemoryMarshal.Read<Input>(input.Data));
        f.SetPlayerCommand(input.PlayerIndex, input.Command);
      }
      Simulation.Step(f);
    }
    return f;
  }

  static DeterministicTickInput Input(int tick, int moveDirection) {
    var input = new Input { GameData = new UsableInput { MoveDirection = moveDirection }.EncodeGameData() };
    return new DeterministicTickInput { Tick = tick, Data = MemoryMarshal.AsBytes(new Span<Input>(&input, 1)).ToArray() };
  }

  [Fact]
  public void AReplaySavedAndLoadedEndsAsTheRoundAndAChangedInputShowsWhereItDiffers() {
    var config = Simulation.Level();
    ((LevelData)config.Map.Instance.UserAsset.Instance).SpawnPoints = new[] { new FPVector2(0, 3) };
    var ticks = Enumerable.Range(1, 30).Select(t => new DeterministicTickInputSet { Tick = t, Inputs = new[] { Input(t, t > 10 ? 1 : 0) } }).ToArray();
    ticks[0].Inputs[0].Command = new PlayerSpawnCommand { Settings = new PlayerStartSetting { Name = "P1" } };
    var round = Play(config, ticks);

    var stream = new MemoryStream();
    new JsonReplaySerializer().SaveTo(new ReplayFile { RuntimeConfig = config, InputHistory = ticks }, stream);
    var replay = new JsonReplaySerializer().LoadFrom<ReplayFile>(stream.ToArray());
    Assert.Equal(round.CalculateChecksum(), Play(replay.RuntimeConfig, replay.InputHistory).CalculateChecksum());

    replay.InputHistory[29].Inputs[0] = Input(30, -1);
    var changed = Play(replay.RuntimeConfig, replay.InputHistory);
    Assert.NotEqual(round.CalculateChecksum(), changed.CalculateChecksum());
    var lines = round.DumpFrame().Split('\n');
    var diff = changed.DumpFrame().Split('\n').Where((line, i) => line != lines[i]).Select(l => l.Trim());
    Assert.Contains("LastValidMoveDirection: -1", diff);
  }
}
