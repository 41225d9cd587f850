using System;
using Quantum.Retimed.Assets;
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
    // The rounds' seeds: the same course each run; VSync off, as a missing Settings.ini takes the current state.
    UnityEngine.Random.InitState(1);
    QualitySettings.vSyncCount = 0;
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
  /// them; the end screen's level selection (taken after 28 s) leads back to it, where device 0's step moves the cursor
  /// one level (not once more for each room that no device joined), and the next round is on the new level.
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

  /// <summary>The run under a command line setting (set), which is put back afterwards (reset).</summary>
  static string Run(float seconds, Action set, Action reset) {
    set();
    try {
      return Run(seconds, () => { });
    } finally {
      reset();
    }
  }

  /// <summary>In team mode each device joins on a character of its own, wearing its team skin.</summary>
  [Fact]
  public void InTeamModeTheDevicesJoinOnSkinsTheyMayConfirmAndPlayATeamRound() {
    var text = Run(20, () => UserSettings.TeamMode = TeamMode.Team, () => UserSettings.TeamMode = TeamMode.FreeForAll);
    Assert.Contains("P2 confirmed skin red_a, team 1", text);
    Assert.Contains("Round end", text);
  }

  /// <summary>
  /// A championship's selection picks three levels, its rounds play them in pick order, and the third finishes the
  /// match; the new match has no picks, so its level selection (taken at its first end screen) picks again.
  /// </summary>
  [Fact]
  public void AChampionshipPlaysItsThreePicksInOrderAndTheNextMatchPicksAgain() {
    var text = Run(70, () => UserSettings.RoundMode = RoundMode.Championship, () => UserSettings.RoundMode = RoundMode.Single);
    var at = 0;
    foreach (var line in new[] { "LevelIndex: 0", "LevelSelection, Continue", "LevelIndex: 1", "LevelSelection, Continue",
      "LevelIndex: 2", "LevelSelection, NewRound", "Round exit: LevelSelection", "Level chosen" })
      Assert.True((at = text.IndexOf(line, at)) >= 0, line);
  }

  [Fact]
  public void TheNextRoundOfABestOfMatchStartsFromTheRecordOfTheRoundBeforeUntilATeamHasItsWins() {
    var text = Run(45, () => (UserSettings.RoundMode, UserSettings.BoxTargetRoundWins) = (RoundMode.BOx, 2),
      () => (UserSettings.RoundMode, UserSettings.BoxTargetRoundWins) = (RoundMode.Single, 0));
    var second = text.IndexOf("NumberOfRoundsPlayed: 1");
    Assert.InRange(text.IndexOf("End screen actions: LevelSelection, Continue"), 0, second);
    Assert.True(text.IndexOf("End screen actions: LevelSelection, NewRound", second) > second);
  }
}
