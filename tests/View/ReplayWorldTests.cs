using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Photon.Deterministic;
using Quantum;
using Quantum.Retimed.Assets;
using Rewired;
using UnityEngine;
using Xunit;
using Assert = Xunit.Assert;

public unsafe class ReplayWorldTests {
  /// <summary>The game as the host builds it, started with two scripted devices; its files in a new folder.</summary>
  static Game StartGame(Rewired.Player[] devices) {
    FileLocations.IniPath = Path.Combine(Directory.CreateTempSubdirectory().FullName, "Settings.ini");
    // Other tests leave their own assets in the simulation's DB; the game's come from Resources.
    DB.Clear();
    foreach (var asset in Resources.LoadAll<AssetBase>("DB").Where(a => a.AssetObject != null)) DB.Add(asset.AssetObject);
    var game = Program.MainScene();
    foreach (var device in devices) device.controllers.joystickCount = 1;
    typeof(Game).GetMethod("Start", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(game, null);
    return game;
  }

  /// <summary>
  /// With PreserveReplays a local round's inputs are recorded and, when the round exits, kept as a replay file in
  /// the replays folder; a start with that file plays it in the ReplayState, with the replay overlay shown, until its
  /// inputs end, and then goes on as the normal start: the character selection.
  /// </summary>
  [Fact]
  public void ARoundKeptWithPreserveReplaysIsPlayedFromTheStartToTheRoundsChecksumAndTheSelectionFollows() {
    var devices = new[] { ReInput.players.GetPlayer(0), ReInput.players.GetPlayer(1) };
    var checksums = new Dictionary<(IDeterministicGame, int), ulong>();
    Action<EventOnFrameCalculated, IDeterministicGame> onFrame = (e, g) => checksums[(g, ((QuantumGame)g).Frames.Current.Number)] = ((QuantumGame)g).Frames.Current.CalculateChecksum();
    EventOnFrameCalculated.OnRaisedFromGame += onFrame;
    UserSettings.PreserveReplays = true;
    try {
      var game = StartGame(devices);
      var references = game.References;
      for (var i = 1; Program.Select(i / 60f); i++) {
        Time.Step(1 / 60f);
        game.MainState.Update(game.UIInput);
      }
      // The round is paused and resumed on the way: the replay passes its pause.
      for (var i = 0; i < 480; i++) {
        devices[0].Axes[1] = i % 100 < 50 ? 1 : -1;
        devices[1].Buttons[0] = i % 40 < 5;
        devices[0].Buttons[PauseMenu.PauseAction] = i == 200;
        if (i == 230) references.Pause.Resume();
        Time.Step(1 / 60f);
        game.MainState.Update(game.UIInput);
      }
      var (last, roundGame) = (references.Play.World.Session.Tick, references.Play.World.QuantumGame);
      game.MainState.Pop();

      UserSettings.Replay = Directory.GetFiles(FileLocations.ReplayFolder).Single();
      references = (game = StartGame(devices)).References;
      Assert.True(references.Replay.World.UI.ReplayOverlay.activeSelf);
      var played = references.Replay.World.QuantumGame;
      for (var i = 0; i < 600 && game.MainState.State == EGameState.Replay; i++) {
        Time.Step(1 / 60f);
        game.MainState.Update(game.UIInput);
      }

      Assert.Equal(EGameState.CharacterSelection, game.MainState.State);
      Assert.Null(references.Replay.World);
      Assert.Equal(checksums[(roundGame, last)], checksums[(played, last)]);
    } finally {
      (UserSettings.PreserveReplays, UserSettings.Replay) = (false, "");
      EventOnFrameCalculated.OnRaisedFromGame -= onFrame;
      foreach (var device in devices) (device.controllers.joystickCount, device.Axes[1], device.Buttons[0]) = (0, 0, false);
    }
  }

  /// <summary>A replay file named on the command line that does not exist or holds no replay leaves the normal start: the selection.</summary>
  [Theory]
  [InlineData(null)]
  [InlineData("")]
  [InlineData("{}")]
  public void AMissingOrEmptyReplayFileLeavesTheNormalStart(string text) {
    var devices = new[] { ReInput.players.GetPlayer(0) };
    UserSettings.Replay = Path.Combine(Directory.CreateTempSubdirectory().FullName, "replay.json");
    if (text != null) File.WriteAllText(UserSettings.Replay, text);
    try {
      var game = StartGame(devices);
      Assert.Equal(EGameState.CharacterSelection, game.MainState.State);
      Assert.Null(game.References.Replay.Replay);
      game.MainState.Pop();
    } finally {
      UserSettings.Replay = "";
      devices[0].controllers.joystickCount = 0;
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
