/*
 * Puts one ammunition crate on the player's position. One frame must refill the player to three
 * shots, the crate must stay away for the next 100 frames, and it must be back to refill again
 * within 30 more.
 */
using Photon.Deterministic;
using Quantum;
using Xunit;
using Assert = Xunit.Assert;

public unsafe class AmmunitionTests {
  [Fact]
  public void ACrateRefillsAPlayerAndComesBackAfterItsRespawnTime() {
    var config = Simulation.Level();
    ((LevelData)config.Map.Instance.UserAsset.Instance).AmmunitionCrates = new[] { new FPVector2(0, 1) };
    GameSettings.Instance.AmmunitionSettings.Collider = new FPBounds2D(FPVector2.Zero, new FPVector2(FP._0_50, FP._0_50));
    var f = Simulation.Create(config);
    var player = f.CreatePlayer();
    player->Transform2D.Position = new FPVector2(0, 1);
    player->PlayerHitbox.Trigger.Extends = new FPVector2(FP._0_50, 1);

    Simulation.Step(f);
    Assert.Equal(3, player->Shots.Count);

    // Emptying the shots is what lets the later checks tell whether the crate was picked up again.
    player->Shots.Count = 0;
    Simulation.Step(f, 100);
    Assert.Equal(0, player->Shots.Count);

    // Frame 131 after pickup is the deadline the respawn time must meet; the check at 101 shows it
    // is not yet back then.
    Simulation.Step(f, 30);
    Assert.Equal(3, player->Shots.Count);
  }
}
