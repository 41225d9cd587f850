using System;
using UnityEngine;
using Xunit;

public class StartTests {
  /// <summary>The player loop runs every active MonoBehaviour: only the example's scene may be there; the devices are let go.</summary>
  static void Clear() {
    foreach (var go in UnityEngine.Object.FindObjectsOfType<GameObject>()) UnityEngine.Object.Destroy(go);
    foreach (var device in Rewired.ReInput.players.Players) {
      device.Buttons.Clear();
      device.Axes.Clear();
    }
  }

  [Fact]
  public void TheStartAsTheExampleRunsItPlaysALocalRoundWhereTheConnectedDevicesSpawn() {
    Clear();
    var log = new System.IO.StringWriter();
    var stdout = Console.Out;
    Console.SetOut(log);
    try {
      Program.MainScene();
      Program.ConnectDevices();
      Program.Run(3);
    } finally {
      Game.Current.MainState.Pop();
      Console.SetOut(stdout);
      Clear();
    }
    var text = log.ToString();
    Assert.Contains("On Game Start", text);
    Assert.Contains("Spawn 2 players", text);
    Assert.Contains("Player 0 spawned", text);
    Assert.Contains("Player 1 spawned", text);
    Assert.DoesNotContain("Exception", text);
  }
}
