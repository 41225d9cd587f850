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

  [Fact]
  public void TheStartAsTheExampleRunsItPlaysALocalRoundWhereTheConnectedDevicesSpawn() {
    Clear();
    var log = new System.IO.StringWriter();
    var stdout = Console.Out;
    Console.SetOut(log);
    int decorations;
    float cloudX;
    try {
      Program.MainScene();
      Program.ConnectDevices();
      Program.Run(3);
      var world = Game.Current.References.Play.World;
      (decorations, cloudX) = (world.Entities.Entities.Count, world.LocalComponents.CloudComponents[0].Transform.position.x);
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
    // The level's grass, slow-motion material and animation are local entities; its cloud drifts.
    Assert.Equal(4, decorations);
    Assert.NotEqual(0f, cloudX);
  }
}
