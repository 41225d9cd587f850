using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Photon.Deterministic;
using Quantum;
using Quantum.Retimed.Assets;
using Quantum.Retimed.Commands;
using Xunit;
using Assert = Xunit.Assert;

public unsafe class SessionTests {
  /// <summary>Drives the test frame (Simulation) the way QuantumGame drives the game's frame.</summary>
  class Game : IDeterministicGame {
    public Frame Frame;
    public Int32 Starts, Views;
    public List<Int32> Polled = new List<Int32>();

    public void OnSessionStart(DeterministicSession session) => Frame = Simulation.Create();
    public void OnGameStart() => Starts++;
    public Photon.Deterministic.Tuple<Byte[], DeterministicInputFlags> OnLocalInput(Int32 player) {
      Polled.Add(player);
      return Photon.Deterministic.Tuple.Create(Bytes(1), DeterministicInputFlags.Repeatable);
    }
    public void OnSimulate(DeterministicTickInputSet inputs) {
      Frame.ClearPlayerCommands();
      foreach (var input in inputs.Inputs) {
        if (input.Data != null) Frame.SetPlayerInput(input.PlayerIndex, MemoryMarshal.Read<Input>(input.Data));
        Frame.SetPlayerCommand(input.PlayerIndex, input.Command);
      }
      Simulation.Step(Frame, 1, this);
    }
    public void OnUpdateDone() => Views++;
    public void OnDestroy() => Frame.Free();
  }

  static Byte[] Bytes(Int32 moveDirection) {
    var input = new Input { GameData = new UsableInput { MoveDirection = moveDirection }.EncodeGameData() };
    return MemoryMarshal.AsBytes(new Span<Input>(&input, 1)).ToArray();
  }

  static List<(ChatType Type, PlayerRef Player, Int32 Frame)> Run(Game game, Action run) {
    var chats = new List<(ChatType, PlayerRef, Int32)>();
    Action<EventOnNewChatEntry, IDeterministicGame> onChat = (e, g) => { if (g == game) chats.Add((e.Type, e.Player, game.Frame.Number)); };
    EventOnNewChatEntry.OnRaisedFromGame += onChat;
    try {
      run();
    } finally {
      EventOnNewChatEntry.OnRaisedFromGame -= onChat;
    }
    return chats;
  }

  [Fact]
  public void ALocalSessionStepsAtItsRatePollsItsPlayersAndHandsOnACommandOnTheNextTick() {
    var game = new Game();
    var session = new DeterministicSession(LevelMode.Local, null, new DeterministicSessionConfig { PlayerCount = 5, UpdateFPS = 60 }, game, null, null, 0, null);
    session.Join("local", 2, 0);

    var chats = Run(game, () => {
      session.Update(0.25f);
      session.SendCommand(1, new QuickChatCommand(ChatType.GG));
      session.Update(0.5f);
    });

    Assert.Equal(45, game.Frame.Number);
    Assert.Equal((1, 2), (game.Starts, game.Views));
    Assert.Equal(90, game.Polled.Count);
    Assert.All(game.Polled, p => Assert.InRange(p, 0, 1));
    Assert.Equal(new[] { (ChatType.GG, (PlayerRef)1, 16) }, chats);
    Assert.Equal(1, UsableInput.Decode(*game.Frame.GetPlayerInput(1)).MoveDirection);
    Assert.Equal(0, UsableInput.Decode(*game.Frame.GetPlayerInput(2)).MoveDirection);
    session.Destroy();
  }

  [Fact]
  public void AReplayTakesItsInputsFromTheProviderAndNotFromThePlayers() {
    var game = new Game();
    var recorded = new DeterministicTickInputSet { Tick = 2, Inputs = new DeterministicTickInput[5] };
    for (var i = 0; i < 5; i++) recorded.Inputs[i] = new DeterministicTickInput { Tick = 2, PlayerIndex = i };
    recorded.Inputs[3].Data = Bytes(-1);
    recorded.Inputs[3].Command = new QuickChatCommand(ChatType.Hi);
    var provider = new InputProvider(5);
    provider.ImportFromList(new[] { recorded });
    var session = new DeterministicSession(LevelMode.Replay, null, new DeterministicSessionConfig { PlayerCount = 5, UpdateFPS = 60 }, game, null, provider, 0, null);
    session.Join("local", 5, 0);

    var chats = Run(game, () => {
      session.SendCommand(0, new QuickChatCommand(ChatType.GG));
      session.Update(3 / 60f);
    });

    Assert.Equal(3, game.Frame.Number);
    Assert.Empty(game.Polled);
    Assert.Equal(new[] { (ChatType.Hi, (PlayerRef)3, 2) }, chats);
    Assert.Equal(-1, UsableInput.Decode(*game.Frame.GetPlayerInput(3)).MoveDirection);
    session.Destroy();
  }
}
