/*
 * Plays one recorded list of tick inputs through fresh simulations. Equal inputs must end in equal
 * frame checksums, and a changed input must be traceable through the frame dumps to the state it
 * moved. Play builds and steps a new frame for each run. Input packs a move direction into the raw
 * bytes a tick input carries. Where turns an indented dump line into a slash-separated path of the
 * lines that enclose it. A second test fixes the text format of the dump helper, including nulls
 * and cycles.
 */
using System;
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

  static DeterministicTickInput Input(int tick, int player, int moveDirection) {
    var input = new Input { GameData = new UsableInput { MoveDirection = moveDirection }.EncodeGameData() };
    // Takes the address of the local struct, views it as a one-element span and copies its raw
    // bytes out. This is the byte form that Play reads back.
    return new DeterministicTickInput { Tick = tick, PlayerIndex = player, Data = MemoryMarshal.AsBytes(new Span<Input>(&input, 1)).ToArray() };
  }

  /// <summary>A line of a frame dump with the names it is nested in.</summary>
  static string Where(string[] dump, int line) {
    var path = dump[line].Trim();
    for (int i = line, depth = dump[line].Length - path.Length; i >= 0 && depth > 0; i--) {
      var name = dump[i].TrimStart();
      if (dump[i].Length - name.Length < depth) (depth, path) = (dump[i].Length - name.Length, name + "/" + path);
    }
    return path;
  }

  [Fact]
  public void TheSameInputsEndInTheSameChecksumAndAChangedInputShowsWhereItDiffers() {
    var config = Simulation.Level();
    ((LevelData)config.Map.Instance.UserAsset.Instance).SpawnPoints = new[] { new FPVector2(-2, 3), new FPVector2(2, 3) };
    // Thirty ticks, numbered from 1. Player 0 never moves, and player 1 moves with direction 1
    // from tick 11 on.
    var ticks = Enumerable.Range(1, 30).Select(t => new DeterministicTickInputSet { Tick = t, Inputs = new[] { Input(t, 0, 0), Input(t, 1, t > 10 ? 1 : 0) } }).ToArray();
    // Both players spawn through commands on the first tick only, one at each of the two spawn
    // points.
    ticks[0].Inputs[0].Command = new PlayerSpawnCommand { Settings = new PlayerStartSetting { Name = "P1" } };
    ticks[0].Inputs[1].Command = new PlayerSpawnCommand { Settings = new PlayerStartSetting { Name = "P2" } };
    var round = Play(config, ticks);
    // A second run from the same config and inputs must reproduce the checksum exactly.
    Assert.Equal(round.CalculateChecksum(), Play(config, ticks).CalculateChecksum());

    // Index 29 is tick 30, the last one, so only the final step differs between the runs.
    ticks[29].Inputs[1] = Input(30, 1, -1);
    var changed = Play(config, ticks);
    Assert.NotEqual(round.CalculateChecksum(), changed.CalculateChecksum());
    var lines = round.DumpFrame().Split('\n');
    var dump = changed.DumpFrame().Split('\n');
    // The lines are compared by index over the changed dump's length, which relies on both dumps
    // having the same line count.
    var diff = Enumerable.Range(0, dump.Length).Where(i => dump[i] != lines[i]).Select(i => Where(dump, i)).ToArray();
    Assert.Contains(diff, d => d.StartsWith("Entities/_Player/[1]/PlayerAnimation/Direction"));
  }

  class Node { public string Name; public int[] Values; public Node Next; public Node Missing; }

  [Fact]
  public void ADumpWritesTextArrayElementsAndNullsAndStopsAtACycle() {
    var node = new Node { Name = "a", Values = new[] { 4, 5 } };
    // Next points back at the node itself, so the dumper meets an object it is already writing.
    node.Next = node;
    var dump = FrameDiffer.Dump("Node", node).Split(Environment.NewLine);
    // The root name is unindented, fields get two spaces and array elements get four with their
    // index. The revisited node is written as "(cycle)" and the unset field as "null". The empty
    // last entry comes from the trailing newline.
    Assert.Equal(new[] { "Node", "  Name: a", "  Values", "    [0]: 4", "    [1]: 5", "  Next: (cycle)", "  Missing: null", "" }, dump);
  }
}
