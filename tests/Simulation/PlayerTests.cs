using System.Linq;
using Photon.Deterministic;
using Quantum;
using Quantum.Core;
using Quantum.Retimed.Assets;
using Quantum.Retimed.Commands;
using Xunit;
using Assert = Xunit.Assert;

/// <summary>
/// A player spawned by its command on the test level (floor top at y 0) with a wall whose face is
/// at x 3.5; the player is 0.8 wide and 2 high.
/// </summary>
public unsafe class PlayerTests {
  static Frame Spawn(int ammunition = 1) {
    var config = Simulation.Level();
    var map = config.Map.Instance;
    var wall = new MapStaticCollider2D { ShapeType = DynamicShapeType.Box, Position = new FPVector2(4, 3), BoxExtents = new FPVector2(FP._0_50, 3) };
    map.StaticColliders2D = map.StaticColliders2D.Append(wall).ToArray();
    ((LevelData)map.UserAsset.Instance).SpawnPoints = new[] { new FPVector2(0, 3) };

    var bullet = new BulletSetting { Guid = "bullet", ColliderRadius = FP._0_10 };
    DB.Add(bullet);
    var frame = new CharacterAnimationSettings.AnimationFrame { Bones = new Transform2DOffset[1] };
    var animation = new CharacterAnimationSettings.AnimationData { Duration = 1, Speed = 1, Loop = true, Frames = new[] { frame, frame } };
    GameSettings.Instance = new GameSettings {
      LevelMask = 1, PlayerLayer = 1, PlayerMask = 2,
      PlayerSettings = new PlayerSettings {
        Shape = new DynamicShapeConfig { ColliderType = DynamicShapeType.Box, BoxExtents = new FPVector2(FP._0_50 - FP._0_10, 1) },
        UperRayYOffset = FP._1 + FP._0_50, Gravity = 30, FallingGravity = 30, JumpSpeed = 12,
        GroundMovementAcceleration = 60, GroundFriction = 10, AirMovmentAcceleration = 30, AirFriction = 5,
        StartAmmunition = ammunition, MaxAmmunition = 3, ShotsPerSecond = 4, ShootStartDistance = 1, Bullet = bullet,
        DashSpeedOverTime = new FPAnimationCurve(), RepulsionStrength = new FPAnimationCurve()
      },
      CharacterSkinSettings = new[] { new CharacterSkinSetting {
        HitboxBones = new[] { 0 },
        AnimationSettings = new CharacterAnimationSettings { Animations = Enumerable.Repeat(animation, 13).ToArray() }
      } },
      AudioSettings = new SoundEffectSettings(), ParticleSettings = new ParticleEffectSettings(), AnimationSettings = new AnimationSettings(),
      DefaultEffectRegion = new EffectRegion { Setting = new EffectRegionSetting() },
      Modifier = new ModifierSetting(), GeneralBulletSettings = new GeneralBulletSettings()
    };

    var f = Simulation.Create(config);
    f.SetPlayerCommand(0, new PlayerSpawnCommand { Settings = new PlayerStartSetting { Name = "P1" } });
    Simulation.Step(f);
    f.ClearPlayerCommands();
    return f;
  }

  static Player* Run(Frame f, int frames, UsableInput input = default) {
    f.SetPlayerInput(0, new Input { GameData = input.EncodeGameData(), UIData = input.EncodeUIData() });
    Simulation.Step(f, frames);
    var players = f.GetAllPlayers();
    Assert.True(players.Next());
    return players.Current;
  }

  [Fact]
  public void ASpawnedPlayerFallsOntoTheFloorAndStandsOnIt() {
    var f = Spawn();
    var player = Run(f, 1);
    Assert.Equal(3, player->Transform2D.Position.Y.AsFloat, 1);
    Assert.Equal(1, f.GetAllPlayerHitboxParts().Next() ? 1 : 0);

    player = Run(f, 120);
    Assert.Equal(1f, player->Transform2D.Position.Y.AsFloat, 2);
    Assert.True(player->PlayerMovement.Contact.Grounded);
    Assert.Equal(MovementMode.Ground, player->PlayerMovement.Mode);
    Run(f, 30);
    Assert.Equal(1f, player->Transform2D.Position.Y.AsFloat, 2);
  }

  [Fact]
  public void MovingRightMovesThePlayerUntilTheWallStopsIt() {
    var f = Spawn();
    var player = Run(f, 60);
    var right = new UsableInput { MoveDirection = 1 };

    player = Run(f, 10, right);
    Assert.True(player->Transform2D.Position.X > FP._0_10);

    player = Run(f, 120, right);
    Assert.Equal(3.1f, player->Transform2D.Position.X.AsFloat, 2);
    Assert.Equal(1f, player->Transform2D.Position.Y.AsFloat, 2);
  }

  [Fact]
  public void AJumpRisesAndLands() {
    var f = Spawn();
    Run(f, 60);

    var player = Run(f, 1, new UsableInput { Jump = true });
    var highest = FP._0;
    for (var i = 0; i < 60; i++) {
      player = Run(f, 1, new UsableInput { Jump = true });
      highest = FPMath.Max(highest, player->Transform2D.Position.Y);
    }

    Assert.True(highest > 3, $"rose to {highest}");
    Assert.Equal(1f, player->Transform2D.Position.Y.AsFloat, 2);
    Assert.True(player->PlayerMovement.Contact.Grounded);
  }

  [Theory]
  [InlineData(1, 1, 0)]
  [InlineData(0, 0, 0)]
  public void FiringSpendsARoundAndMakesABulletOnlyWithAmmunition(int ammunition, int bullets, int left) {
    var f = Spawn(ammunition);
    Run(f, 60);

    var player = Run(f, 1, new UsableInput { Fire = true, AimingAboveThreshold = true });
    Run(f, 1);
    player = Run(f, 1, new UsableInput { Fire = true, AimingAboveThreshold = true });

    var all = f.GetAllBullets();
    var count = 0;
    while (all.Next()) count++;
    Assert.Equal(bullets, count);
    Assert.Equal(left, player->Shots.Count);
  }
}
