/*
 * Builds small levels on top of Simulation.Level to drive hazards and shared systems frame by
 * frame. These are paired portals, an icicle that falls, lies and hangs again, the camera framing
 * two players, a moving platform carrying a player and a portal, and a slow-motion circle that
 * lowers a player's local time and leads to an achievement. Level content is set through the
 * LevelData asset before Simulation.Create builds the frame. Player and Icicle create the entities
 * with the colliders these systems test against.
 */
using Photon.Deterministic;
using Quantum;
using Quantum.Core;
using Sim = Quantum.Retimed.Assets;
using Xunit;
using Assert = Xunit.Assert;

/// <summary>Icicles, moving platforms, teleporters, the camera, achievements and local time.</summary>
public unsafe class HazardTests {
  /// <summary>
  /// Level content is reached by casting the map's user asset, and edits only count before
  /// Simulation.Create.
  /// </summary>
  static LevelData Level(RuntimeConfig config) => (LevelData)config.Map.Instance.UserAsset.Instance;

  [Fact]
  public void AnEntityEnteringAPortalLeavesItsPairAndIsNotSentBack() {
    var config = Simulation.Level();
    var box = new FPBounds2D(FPVector2.Zero, new FPVector2(1, 2));
    Level(config).Portals = new[] {
      new Portal { Transform = new Transform2D { Position = new FPVector2(-8, 1) }, Collider = box },
      new Portal { Transform = new Transform2D { Position = new FPVector2(8, 1), Rotation = FP.Pi }, Collider = box }
    };
    var f = Simulation.Create(config);
    var player = f.CreatePlayer();
    // At (-9,5) the player is outside the portal at (-8,1), so one step must leave it untouched.
    player->Transform2D.Position = new FPVector2(-9, 5);

    Simulation.Step(f);
    Assert.Equal(new FPVector2(-9, 5), player->Transform2D.Position);

    // The other portal is turned round: the player comes out mirrored and moving the other way.
    player->Transform2D.Position = new FPVector2(-8 + FP._0_20, FP._1);
    player->PlayerMovement.Velocity = new FPVector2(-5, 0);
    // The second step checks that arriving at the paired portal does not send the player straight
    // back.
    Simulation.Step(f, 2);
    Near(new FPVector2(8 - FP._0_20, FP._1), player->Transform2D.Position);
    Near(new FPVector2(5, 0), player->PlayerMovement.Velocity);
  }

  static void Near(FPVector2 expected, FPVector2 actual) {
    Assert.Equal(expected.X.AsFloat, actual.X.AsFloat, 2);
    Assert.Equal(expected.Y.AsFloat, actual.Y.AsFloat, 2);
  }

  static Player* Player(Frame f, FPVector2 position) {
    var player = f.CreatePlayer();
    player->Transform2D.Position = position;
    player->LocalTime.Reset();
    // The hitbox trigger is centred 1 above the position, so the position marks the player's feet.
    player->PlayerHitbox.Trigger = new Collider2D { Extends = new FPVector2(FP._0_50, 1), Offset = new FPVector2(0, 1) };
    return player;
  }

  static Icicle* Icicle(out Frame f) {
    var config = Simulation.Level();
    Level(config).Icicles = new[] { new IciclePosition { StartPosition = new FPVector2(0, 8) } };
    var shape = new DynamicShapeConfig { ColliderType = DynamicShapeType.Box, BoxExtents = new FPVector2(FP._0_20, FP._0_50) };
    // The icicle settings are replaced whole: lying and respawn durations of 1, gravity 30, and a
    // tip 1 below the icicle's centre.
    GameSettings.Instance.IcicleSettings = new Sim.IcicleSettings {
      LayingDuration = 1, RespawnDuration = 1, Gravity = 30, TipOffset = new FPVector2(0, -1), DeathTrigger = shape, WallCollider = shape,
      Collider = new[] { new FPVector2(0, -1), new FPVector2(FP._0_50, 0), new FPVector2(-FP._0_50, 0) }
    };
    f = Simulation.Create(config);
    var icicles = f.GetAllIcicles();
    // The single IciclePosition makes the frame create exactly one icicle, hanging at (0,8).
    Assert.True(icicles.Next());
    return icicles.Current;
  }

  [Fact]
  public void AnIcicleFallsOntoAPlayerBelowKillsItLaysAndHangsAgain() {
    var icicle = Icicle(out var f);
    // With no one below, the icicle stays Hanging.
    Simulation.Step(f, 10);
    Assert.Equal(IcicleState.Hanging, icicle->Fields.State);

    // A player placed under the icicle makes it fall. Within 60 steps the player is dead and the
    // icicle lies at (0,1), its tip on the floor top at y 0.
    var player = Player(f, new FPVector2(0, 0));
    Simulation.Step(f, 60);
    Assert.Equal(DeathState.Dead, player->PlayerDeath.State);
    Assert.Equal(IcicleState.Laying, icicle->Fields.State);
    Assert.Equal(new FPVector2(0, 1), icicle->Transform2D.Position);
    Assert.True(icicle->DynamicBody.Enabled);

    // The lying and respawn durations of 1 each fit in 125 steps, after which the icicle hangs at
    // its start again.
    Simulation.Step(f, 125);
    Assert.Equal(IcicleState.Hanging, icicle->Fields.State);
    Assert.Equal(new FPVector2(0, 8), icicle->Transform2D.Position);
  }

  [Fact]
  public void AShotIcicleFallsForItsShooter() {
    var icicle = Icicle(out var f);
    var shooter = Player(f, new FPVector2(-6, 0));
    var bullet = f.CreateBullet();
    // The bullet flies right at y 7.5, passing under the icicle's centre at y 8 within its
    // collider, which reaches down to y 7.
    bullet->Transform2D.Position = new FPVector2(-2, FP._1 * 15 / 2);
    bullet->BulletComponent.Settings = GameSettings.Instance.PlayerSettings.Bullet;
    bullet->BulletComponent.Velocity = new FPVector2(20, 0);
    bullet->BulletComponent.ShooterID = shooter->EntityRef;
    bullet->LocalTime.Reset();
    GameSettings.Instance.GeneralBulletSettings.TrailLength = 1;
    Simulation.Step(f, 10);

    Assert.Equal(IcicleState.Falling, icicle->Fields.State);
    // The shooter is copied both into the icicle's ShooterID and into the Owner of its
    // DangerTrigger.
    Assert.Equal(shooter->EntityRef, icicle->Fields.ShooterID);
    Assert.Equal(shooter->EntityRef, icicle->DangerTrigger.Owner);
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
    // Players at -6 and -2 centre the view at x -4. The MinBoundSize width of 8 gives a half width
    // of 4, which at 16:9 needs an orthographic size of 4 × 9/16 = 2.25.
    Assert.Equal(-4, camera.Position.X.AsFloat, 1);
    Assert.Equal(2.25f, camera.OrthographicSize.AsFloat, 1);

    second->Transform2D.Position = new FPVector2(9, 0);
    Simulation.Step(f, 120);
    camera = f.Global->CameraMovement.CurrentPosition.CameraPosition;
    // The view's horizontal edges are the centre plus and minus the size times 16/9; with the
    // players at -6 and 9 these must land at -8 and 10.
    Assert.Equal(10, (camera.Position.X + camera.OrthographicSize * 16 / 9).AsFloat, 1);
    Assert.Equal(-8, (camera.Position.X - camera.OrthographicSize * 16 / 9).AsFloat, 1);
  }
  [Fact]
  public void APlatformMovesBetweenItsEndsAndCarriesAPlayerStandingOnIt() {
    var config = Simulation.Level();
    GameSettings.Instance.DynamicLevelMask = 1;
    var shape = new DynamicShapeOffset { Shape = new DynamicShapeConfig { ColliderType = DynamicShapeType.Box, BoxExtents = new FPVector2(2, FP._0_50) } };
    // The platform runs from (0,3) to (4,5) in Duration 1. Thirty steps put it at the midpoint
    // (2,4), sixty at the end, and sixty more back at the start.
    Level(config).MovingPlatforms = new[] { new MovingPlatformSettings { Position = new FPVector2(0, 3), EndPosition = new FPVector2(4, 5), Duration = 1, Shapes = new[] { shape } } };
    Level(config).Portals = new[] { new Portal { Transform = new Transform2D { Position = new FPVector2(0, 5) }, OnMovingPlatform = true }, new Portal() };
    // A player stands on the platform's top (y 3.5) with the feet, 1 below the centre of its shape.
    Level(config).SpawnPoints = new[] { new FPVector2(0, FP._1 * 9 / 2) };
    GameSettings.Instance.PlayerSettings.Shape = new DynamicShapeConfig { ColliderType = DynamicShapeType.Box, BoxExtents = new FPVector2(FP._0_50, 1) };
    var f = Simulation.Create(config);
    // The player is spawned as index 0 through PlayerSystem directly rather than by a command.
    var player = Quantum.Retimed.Systems.PlayerSystem.SpawnPlayer(f, 0, new Sim.PlayerStartSetting());
    var platforms = f.GetAllMovingPlatforms();
    var teleporters = f.GetAllTeleporters();
    Assert.True(teleporters.Next());
    Assert.True(platforms.Next());

    Simulation.Step(f, 30);
    var platform = platforms.Current->Transform2D.Position;
    Near(new FPVector2(2, 4), platform);
    // The player stays 1.5 above the platform's centre: the platform top is 0.5 up and the
    // player's centre is 1 above its feet.
    Near(platform + new FPVector2(0, FP._1 * 3 / 2), player->Transform2D.Position);
    Near(platform + new FPVector2(0, 2), teleporters.Current->Fields.Portals(0)->Transform.Position);

    Simulation.Step(f, 30);
    Near(new FPVector2(4, 5), platforms.Current->Transform2D.Position);
    Simulation.Step(f, 60);
    Near(new FPVector2(0, 3), platforms.Current->Transform2D.Position);
    Near(new FPVector2(0, FP._1 * 9 / 2), player->Transform2D.Position);
  }
  [Fact]
  public void ADangerNearAPlayerSlowsItsTimeAndTwentySecondsOfItAreAnAchievement() {
    var f = Simulation.Create();
    var player = Player(f, FPVector2.Zero);
    // The slow-motion circle of radius 2, which needs RadiusSqr 4 to match, overlaps the danger
    // circle of radius 1 whose centre is about 1.41 away.
    player->SlowmotionCircle.Trigger = Collider2D.CreateCircle(2);
    player->SlowmotionCircle.RadiusSqr = 4;
    var danger = f.CreateEnemySpawner();
    danger->Transform2D.Position = new FPVector2(1, 1);
    // The danger's TeamID is set to -1.
    danger->TeamID.ID = -1;
    danger->DangerTrigger.Trigger = Collider2D.CreateCircle(1);
    var achievements = new System.Collections.Generic.List<AchievementType>();
    System.Action<EventSetAchievement> onAchievement = e => achievements.Add(e.Type);
    EventSetAchievement.OnRaised += onAchievement;
    try {
      Simulation.Step(f, 60);
      // After one second next to the danger, the player's LocalTime.Time is 0.2.
      Assert.Equal(FP._0_20.AsFloat, player->LocalTime.Time.AsFloat, 2);
      Simulation.Step(f, 60 * 20);
      // Twenty seconds in slow motion raise no achievement by themselves; it comes within two
      // steps only after the danger is destroyed.
      Assert.Empty(achievements);

      f.DestroyEnemySpawner(danger);
      Simulation.Step(f, 2);
      Assert.Equal(new[] { AchievementType.BeInSlowmotion }, achievements);
    } finally {
      EventSetAchievement.OnRaised -= onAchievement;
    }
  }
}
