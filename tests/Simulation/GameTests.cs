/*
 * Start builds a DeterministicSession whose callbacks encode Polled[i] as player i's input on
 * every poll. At game start the callbacks send each local player a PlayerSpawnCommand with its
 * index as team. Tests advance the session by seconds of time, edit Polled between updates to
 * steer a player, and read the current frame. Polled is static and cleared in Start, so one test's
 * input does not carry into the next.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Photon.Deterministic;
using Quantum;
using Quantum.Core;
using Quantum.Retimed.Assets;
using Quantum.Retimed.Commands;
using Xunit;
using Assert = Xunit.Assert;

/// <summary>
/// A game through QuantumGame and its session as QuantumWorld drives them: the players join, are
/// spawned by PlayerSpawnCommand at the game's start, and their input is polled every tick.
/// </summary>
public unsafe class GameTests {
  /// <summary>
  /// One slot for each of the session's 5 players; a default entry encodes no input.
  /// </summary>
  static readonly UsableInput[] Polled = new UsableInput[5];

  /// <summary>With recorded inputs, the game is a replay of them.</summary>
  static (QuantumGame Game, DeterministicSession Session) Start(Int32 players, DeterministicTickInputSet[] recorded = null) {
    var config = Simulation.Level();
    ((LevelData)config.Map.Instance.UserAsset.Instance).SpawnPoints = new[] { new FPVector2(-3, 1), new FPVector2(3, 1) };
    var settings = GameSettings.Instance.PlayerSettings;
    settings.Shape = new DynamicShapeConfig { ColliderType = DynamicShapeType.Box, BoxExtents = new FPVector2(FP._0_50, 1) };
    settings.GroundMovementAcceleration = 60;
    settings.GroundFriction = 10;
    Array.Clear(Polled);
    // The replay file carries the configs in both modes, but InputHistory is read only when
    // recorded inputs are given.
    var replay = new ReplayFile { DeterministicConfig = new DeterministicSessionConfig { PlayerCount = 5, UpdateFPS = 60 }, RuntimeConfig = config, InputHistory = recorded };

    var callbacks = new QuantumGameCallbacks();
    var game = new QuantumGame(callbacks);
    DeterministicSession session = null;
    // Polled is read at poll time, so a change made between Update calls takes effect from the
    // next polled tick.
    callbacks.OnPollInput += (g, i) => {
      return Photon.Deterministic.Tuple.Create(new Input { GameData = Polled[i].EncodeGameData(), UIData = Polled[i].EncodeUIData() }, DeterministicInputFlags.Repeatable);
    };
    callbacks.OnGameStart += g => {
      // session is captured here and assigned only further down. This works because the callback
      // first runs once the game starts, after the assignment.
      foreach (var i in session.LocalPlayerIndices) session.SendCommand(i, new PlayerSpawnCommand { Settings = new PlayerStartSetting { TeamID = i } });
    };
    // A replay gets an InputProvider filled from the recorded history; a local game passes null
    // and relies on OnPollInput.
    var provider = recorded == null ? null : new InputProvider(replay.DeterministicConfig.PlayerCount);
    provider?.ImportFromList(replay.InputHistory);
    var mode = recorded == null ? LevelMode.Local : LevelMode.Replay;
    session = new DeterministicSession(mode, RuntimeConfig.ToByteArray(replay.RuntimeConfig), replay.DeterministicConfig, game, null, provider, 0, null);
    session.Join(QuantumRoom.UserID, players, 0);
    return (game, session);
  }

  static Player* PlayerOf(Frame f, Int32 index) {
    var players = f.GetAllPlayers();
    while (players.Next()) if (players.Current->Fields.PlayerRef == index) return players.Current;
    return null;
  }

  [Fact]
  public void TwoJoinedPlayersAreSpawnedByTheirCommandsAndAQuickChatComesBack() {
    var (game, session) = Start(2);
    var spawned = new List<EntityRef>();
    var chats = new List<(ChatType, PlayerRef)>();
    // Events from other games are dropped by comparing g with this game.
    Action<EventOnPlayerSpawned, IDeterministicGame> onSpawned = (e, g) => { if (g == game) spawned.Add(e.Player); };
    Action<EventOnNewChatEntry, IDeterministicGame> onChat = (e, g) => { if (g == game) chats.Add((e.Type, e.Player)); };
    EventOnPlayerSpawned.OnRaisedFromGame += onSpawned;
    EventOnNewChatEntry.OnRaisedFromGame += onChat;
    try {
      // The first quarter second starts the game and applies the spawn commands; the chat command
      // sent afterwards is handled during the second update.
      session.Update(0.25f);
      session.SendCommand(1, new QuickChatCommand(ChatType.GG));
      session.Update(0.25f);
    } finally {
      EventOnPlayerSpawned.OnRaisedFromGame -= onSpawned;
      EventOnNewChatEntry.OnRaisedFromGame -= onChat;
    }

    var f = game.Frames.Current;
    Assert.Equal(2, spawned.Count);
    Assert.True(PlayerOf(f, 0)->EntityRef == spawned[0] && PlayerOf(f, 1)->EntityRef == spawned[1]);
    // The team equals the player index because the start callback passes i as TeamID.
    Assert.Equal(1, PlayerOf(f, 1)->TeamID.ID);
    Assert.Equal(new[] { (ChatType.GG, (PlayerRef)1) }, chats);
    session.Destroy();
  }

  [Fact]
  public void PolledInputMovesItsPlayerOnly() {
    var (game, session) = Start(2);
    session.Update(0.5f);
    // Only player 1's slot gets a direction. After a further half second player 0 must still be at
    // its spawn x -3, while player 1 has walked from x 3 past 4.
    Polled[1].MoveDirection = 1;
    session.Update(0.5f);

    var f = game.Frames.Current;
    Assert.Equal(-3f, PlayerOf(f, 0)->Transform2D.Position.X.AsFloat, 2);
    Assert.True(PlayerOf(f, 1)->Transform2D.Position.X > 4);
    session.Destroy();
  }
}
