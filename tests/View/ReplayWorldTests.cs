using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Photon.Deterministic;
using Quantum;
using Quantum.Retimed.Assets;
using Rewired;
using UnityEngine;
using Xunit;
using Assert = Xunit.Assert;

public unsafe class ReplayWorldTests {
  /// <summary>
  /// The game started as the host does plays a local round with two scripted devices; the round's inputs, saved
  /// as a replay file, are played by the ReplayState until they end, and then the round's state follows again.
  /// </summary>
  [Fact]
  public void ARoundsInputsSavedAsAReplayAndPlayedByTheReplayStateEndInTheRoundsChecksum() {
    var folder = Directory.CreateTempSubdirectory().FullName;
    FileLocations.IniPath = Path.Combine(folder, "Settings.ini");
    // Other tests leave their own assets in the simulation's DB; the game's come from Resources.
    DB.Clear();
    foreach (var asset in Resources.LoadAll<AssetBase>("DB").Where(a => a.AssetObject != null)) DB.Add(asset.AssetObject);
    var game = Program.MainScene();
    var references = game.References;
    var devices = new[] { ReInput.players.GetPlayer(0), ReInput.players.GetPlayer(1) };
    foreach (var device in devices) device.controllers.joystickCount = 1;

    var inputs = new List<DeterministicTickInputSet>();
    var checksums = new Dictionary<(IDeterministicGame, int), ulong>();
    Action<EventOnFrameCalculated, IDeterministicGame> onFrame = (e, g) => {
      var f = ((QuantumGame)g).Frames.Current;
      checksums[(g, f.Number)] = f.CalculateChecksum();
      if (g == references.Play.World?.QuantumGame) inputs.Add(new DeterministicTickInputSet { Tick = f.Number, Inputs = Enumerable.Range(0, 5).Select(p => new DeterministicTickInput {
        Tick = f.Number, PlayerIndex = p, Data = MemoryMarshal.AsBytes(new Span<Quantum.Input>(f.GetPlayerInput(p), 1)).ToArray(), Command = f.GetPlayerCommand(p), Flags = f.GetPlayerInputFlags(p) }).ToArray() });
    };
    EventOnFrameCalculated.OnRaisedFromGame += onFrame;
    try {
      typeof(Game).GetMethod("Start", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(game, null);
      for (var i = 0; i < 180; i++) {
        devices[0].Axes[1] = i % 100 < 50 ? 1 : -1;
        devices[1].Buttons[0] = i % 40 < 5;
        Time.Step(1 / 60f);
        game.MainState.Update(game.UIInput);
      }
      var round = references.Play.World;
      var (last, roundGame) = (round.Session.Tick, round.QuantumGame);
      var replay = new ReplayFile { DeterministicConfig = round.Session.SessionConfig, RuntimeConfig = RuntimeConfig.FromByteArray(round.Session.RuntimeConfig), InputHistory = inputs.ToArray() };
      references.Replay.FilePath = Path.Combine(folder, "replay.json");
      using (var file = File.Create(references.Replay.FilePath)) new JsonReplaySerializer().SaveTo(replay, file);

      game.MainState.Push(EGameState.Replay);
      var played = references.Replay.World.QuantumGame;
      for (var i = 0; i < 300 && game.MainState.State == EGameState.Replay; i++) {
        Time.Step(1 / 60f);
        game.MainState.Update(game.UIInput);
      }

      Assert.Equal(EGameState.Play, game.MainState.State);
      Assert.Null(references.Replay.World);
      Assert.Equal(checksums[(roundGame, last)], checksums[(played, last)]);
    } finally {
      EventOnFrameCalculated.OnRaisedFromGame -= onFrame;
      foreach (var device in devices) (device.controllers.joystickCount, device.Axes[1], device.Buttons[0]) = (0, 0, false);
    }
  }

  [Fact]
  public void AnOnlineWorldIsRefusedWhilePhotonIsNotConnected() {
    Game.Assets = Resources.Load<AssetsReferences>("AssetsReferences");
    var level = Simulation.Level();
    var camera = new GameObject("Camera").AddComponent<Camera>();
    var refused = Assert.Throws<Exception>(() => new QuantumWorld(new RoundSettings { LevelMode = LevelMode.Online }, null, level.Map, camera, null));
    Assert.Equal("Not connected to photon", refused.Message);
  }
}
