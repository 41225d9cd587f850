using Photon.Deterministic;
using Quantum;
using Quantum.Core;
using Sim = Quantum.Retimed.Assets;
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
  static Player* Player(Frame f, FPVector2 position) {
    var player = f.CreatePlayer();
    player->Transform2D.Position = position;
    player->LocalTime.Reset();
    player->PlayerHitbox.Trigger = new Collider2D { Extends = new FPVector2(FP._0_50, 1), Offset = new FPVector2(0, 1) };
    return player;
  }

  [Fact]
  public void AnIcicleFallsOntoAPlayerBelowKillsItLaysAndHangsAgain() {
    var config = Simulation.Level();
    Level(config).Icicles = new[] { new IciclePosition { StartPosition = new FPVector2(0, 8) } };
    var shape = new DynamicShapeConfig { ColliderType = DynamicShapeType.Box, BoxExtents = new FPVector2(FP._0_20, FP._0_50) };
    GameSettings.Instance.IcicleSettings = new Sim.IcicleSettings {
      LayingDuration = 1, RespawnDuration = 1, Gravity = 30, TipOffset = new FPVector2(0, -1), DeathTrigger = shape, WallCollider = shape,
      Collider = new[] { new FPVector2(-FP._0_50, 0), new FPVector2(FP._0_50, 0), new FPVector2(0, -1) }
    };
    var f = Simulation.Create(config);
    var icicles = f.GetAllIcicles();
    Assert.True(icicles.Next());
    var icicle = icicles.Current;
    Simulation.Step(f, 10);
    Assert.Equal(IcicleState.Hanging, icicle->Fields.State);

    var player = Player(f, new FPVector2(0, 0));
    Simulation.Step(f, 60);
    Assert.Equal(DeathState.Dead, player->PlayerDeath.State);
    Assert.Equal(IcicleState.Laying, icicle->Fields.State);
    Assert.Equal(new FPVector2(0, 1), icicle->Transform2D.Position);
    Assert.True(icicle->DynamicBody.Enabled);

    Simulation.Step(f, 125);
    Assert.Equal(IcicleState.Hanging, icicle->Fields.State);
    Assert.Equal(new FPVector2(0, 8), icicle->Transform2D.Position);
  }

  [Fact]
  public void TheCameraShowsTwoPlayersApartAndStaysInsideItsBounds() {
    var config = Simulation.Level();
    GameSettings.Instance.DefaultCameraSetting = new Sim.CameraSetting {
      MaxBounds = new FPBounds2D(FPVector2.Zero, new FPVector2(20, 12)), MinBoundSize = new FPVector2(8, 4),
      PlayerBounds = new FPBounds2D(FPVector2.Zero, new FPVector2(4, 4)), TightPlayerBounds = new FPBounds2D(FPVector2.Zero, new FPVector2(2, 2)),
      Smoothness = FP._0_10, TightSmoothness = FP._0_10, IncreaseVelocitySmoothness = FP._0_10, DecreaseVelocitySmoothness = FP._0_10
    };
    var f = Simulation.Create(config);
    Player(f, new FPVector2(-6, 0));
    var second = Player(f, new FPVector2(-2, 0));
    Simulation.Step(f, 120);
    var camera = f.Global->CameraMovement.CurrentPosition.CameraPosition;
    Assert.Equal(-4, camera.Position.X.AsFloat, 1);
    Assert.Equal(2.25f, camera.OrthographicSize.AsFloat, 1);

    second->Transform2D.Position = new FPVector2(9, 0);
    Simulation.Step(f, 120);
    camera = f.Global->CameraMovement.CurrentPosition.CameraPosition;
    Assert.Equal(10, (camera.Position.X + camera.OrthographicSize * 16 / 9).AsFloat, 1);
    Assert.Equal(-8, (camera.Position.X - camera.OrthographicSize * 16 / 9).AsFloat, 1);
  }
}
