using Photon.Deterministic;
using Quantum;
using Xunit;
using Assert = Xunit.Assert;

/// <summary>Icicles, moving platforms, teleporters, the camera, achievements and local time.</summary>
public unsafe class HazardTests {
  static LevelData Level(RuntimeConfig config) => (LevelData)config.Map.Instance.UserAsset.Instance;

  [Fact]
  public void AnEntityEnteringAPortalLeavesItsPairAndIsNotSentBack() {
    var config = Simulation.Level();
    var box = new FPBounds2D(FPVector2.Zero, new FPVector2(1, 2));
    Level(config).Portals = new[] {
      new Portal { Transform = new Transform2D { Position = new FPVector2(-8, 1) }, Collider = box },
      new Portal { Transform = new Transform2D { Position = new FPVector2(8, 1) }, Collider = box }
    };
    var f = Simulation.Create(config);
    var player = f.CreatePlayer();
    player->Transform2D.Position = new FPVector2(-9, 5);

    Simulation.Step(f);
    Assert.Equal(new FPVector2(-9, 5), player->Transform2D.Position);

    player->Transform2D.Position = new FPVector2(-8 + FP._0_20, FP._1);
    Simulation.Step(f, 2);
    Assert.Equal(new FPVector2(8 + FP._0_20, FP._1), player->Transform2D.Position);
  }
}
