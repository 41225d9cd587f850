using System;
using UnityEngine;
using Xunit;

public class StartTests {
  /// <summary>The player loop runs every active MonoBehaviour: only the example's scene may be there; the devices are let go.</summary>
  internal static void Clear() {
    foreach (var go in UnityEngine.Object.FindObjectsOfType<GameObject>()) UnityEngine.Object.Destroy(go);
    foreach (var device in Rewired.ReInput.players.Players) {
      device.Buttons.Clear();
      device.Axes.Clear();
    }
  }

  /// <summary>The example's main scene and devices for the given seconds; then atEnd, and the log.</summary>
  internal static string Run(float seconds, Action atEnd) {
    Clear();
    // The rounds' seeds: the same course each run.
    UnityEngine.Random.InitState(1);
    var log = new System.IO.StringWriter();
    var stdout = Console.Out;
    Console.SetOut(log);
    try {
      Program.MainScene();
      Program.ConnectDevices();
      Program.Run(seconds);
      atEnd();
    } finally {
      Game.Current.MainState.Pop();
      Console.SetOut(stdout);
      Clear();
    }
    return log.ToString();
  }

  /// <summary>
  /// The example's start goes through the selection: the devices join and confirm, the chosen level's round spawns
  /// them; the end screen's level selection (taken after 28 s) leads back to it, and the next round is on the new level.
  /// </summary>
  [Fact]
  public void TheDevicesJoinAndChooseALevelAndTheEndScreensLevelSelectionStartsTheNextRoundOnANewLevel() {
    var text = Run(60, () => { });
    var at = 0;
    foreach (var line in new[] { "Device 0 joined room 0 as P1: skin blue_a, team 0", "Device 1 joined room 1 as P2: skin blue_b, team 1",
      "P1 confirmed skin blue_a, team 0", "P2 confirmed skin blue_b, team 1", "Level chosen: 0 (Arena), 2 players", "LevelIndex: 0",
      "Spawn 2 players", "Round exit: LevelSelection", "Selection: LevelSelection", "Level chosen: 1 (Story)", "LevelIndex: 1", "Spawn 2 players" })
      Assert.True((at = text.IndexOf(line, at)) >= 0, line);
    Assert.DoesNotContain("Exception", text);
  }

  [Fact]
  public void TheNextRoundOfABestOfMatchStartsFromTheRecordOfTheRoundBeforeUntilATeamHasItsWins() {
    (UserSettings.RoundMode, UserSettings.BoxTargetRoundWins) = (Quantum.Retimed.Assets.RoundMode.BOx, 2);
    string text;
    try {
      text = Run(45, () => { });
    } finally {
      (UserSettings.RoundMode, UserSettings.BoxTargetRoundWins) = (Quantum.Retimed.Assets.RoundMode.Single, 0);
    }
    var second = text.IndexOf("NumberOfRoundsPlayed: 1");
    Assert.InRange(text.IndexOf("End screen actions: LevelSelection, Continue"), 0, second);
    Assert.True(text.IndexOf("End screen actions: LevelSelection, NewRound", second) > second);
  }
}
