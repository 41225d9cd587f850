using System;
using UnityEngine;
using Xunit;

public class StartTests {
  [Fact]
  public void TheStartAsTheExampleRunsItPlaysALocalRoundWhereTheConnectedDevicesSpawn() {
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
      foreach (var go in UnityEngine.Object.FindObjectsOfType<GameObject>()) UnityEngine.Object.Destroy(go);
    }
    var text = log.ToString();
    Assert.Contains("On Game Start", text);
    Assert.Contains("Spawn 2 players", text);
    Assert.Contains("Player 0 spawned", text);
    Assert.Contains("Player 1 spawned", text);
    Assert.DoesNotContain("Exception", text);
  }
}
