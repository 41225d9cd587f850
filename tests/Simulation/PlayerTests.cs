/*
 * Spawn adds a wall and one spawn point, replaces the player settings whole, and spawns player 0
 * through a PlayerSpawnCommand given for one step, expecting exactly one spawn event. Run sets
 * player 0's encoded input, which then holds for every frame it steps, and returns the only
 * player. Tests chain Run calls to settle, walk, jump, dash, pause and fire, then read movement
 * and ammunition.
 */
using System.Linq;
using Photon.Deterministic;
using Quantum;
using Quantum.Core;
using Quantum.Retimed.Assets;
using Quantum.Retimed.Commands;
using Xunit;
using Assert = Xunit.Assert;
using Sim = Quantum.Retimed.Assets;

/// <summary>
/// A player spawned by its command on the test level (floor top at y 0) with a wall whose face is
/// at x 3.5; the player is 0.8 wide and 2 high.
/// </summary>
public unsafe class PlayerTests {
  static Frame Spawn(int ammunition = 1) {
    var config = Simulation.Level();
    var map = config.Map.Instance;
    // The box centred at x 4 with half width 0.5 has its face at 3.5. With the player's half width
    // of 0.4, a player pressed against it stands at x 3.1.
    var wall = new MapStaticCollider2D { ShapeType = DynamicShapeType.Box, Position = new FPVector2(4, 3), BoxExtents = new FPVector2(FP._0_50, 3) };
    map.StaticColliders2D = map.StaticColliders2D.Append(wall).ToArray();
    ((LevelData)map.UserAsset.Instance).SpawnPoints = new[] { new FPVector2(0, 3) };
    // Any field not set here keeps its initializer default, so tests set extras such as air jumps
    // or wall friction after Spawn returns.
    GameSettings.Instance.PlayerSettings = new Sim.PlayerSettings {
      Shape = new DynamicShapeConfig { ColliderType = DynamicShapeType.Box, BoxExtents = new FPVector2(FP._0_50 - FP._0_10, 1) },
      UperRayYOffset = FP._1 + FP._0_50, Gravity = 30, FallingGravity = 30, JumpSpeed = 12,
      GroundMovementAcceleration = 60, GroundFriction = 10, AirMovmentAcceleration = 30, AirFriction = 5,
      StartAmmunition = ammunition, MaxAmmunition = 3, ShotsPerSecond = 4, ShootStartDistance = 1,
      Bullet = GameSettings.Instance.PlayerSettings.Bullet, DashSpeedOverTime = new FPAnimationCurve(), RepulsionStrength = new FPAnimationCurve()
    };

    var f = Simulation.Create(config);
    f.SetPlayerCommand(0, new PlayerSpawnCommand { Settings = new PlayerStartSetting { Name = "P1" } });
    var spawned = 0;
    System.Action<EventOnPlayerSpawned> onSpawned = e => spawned++;
    EventOnPlayerSpawned.OnRaised += onSpawned;
    Simulation.Step(f);
    EventOnPlayerSpawned.OnRaised -= onSpawned;
    // Clearing commands after the spawn step means later Run calls step with no command set.
    f.ClearPlayerCommands();
    Assert.Equal(1, spawned);
    return f;
  }

  static Player* Run(Frame f, int frames, UsableInput input = default) {
    // The input is set once before stepping, so it stays pressed on every frame of the call; a
    // default UsableInput presses nothing.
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
    // After one step the player is still at the spawn height of 3, to one decimal.
    Assert.Equal(3f, player->Transform2D.Position.Y.AsFloat, 1);
    Assert.True(f.GetAllPlayerHitboxParts().Next());

    player = Run(f, 120);
    // On the floor top at y 0, a player 2 high has its position 1 up.
    Assert.Equal(1f, player->Transform2D.Position.Y.AsFloat, 2);
    Assert.True(player->PlayerMovement.Contact.Grounded);
    Assert.Equal(MovementMode.Ground, player->PlayerMovement.Mode);
    Run(f, 30);
    Assert.Equal(1f, player->Transform2D.Position.Y.AsFloat, 2);
  }

  [Fact]
  public void MovingRightMovesThePlayerUntilTheWallStopsIt() {
    var f = Spawn();
    var right = new UsableInput { MoveDirection = 1 };
    Run(f, 60);

    var player = Run(f, 10, right);
    Assert.True(player->Transform2D.Position.X > FP._0_10);

    player = Run(f, 120, right);
    // The wall face at 3.5 minus the half width of 0.4 gives 3.1.
    Assert.Equal(3.1f, player->Transform2D.Position.X.AsFloat, 2);
    Assert.Equal(1f, player->Transform2D.Position.Y.AsFloat, 2);
  }

  [Fact]
  public void AJumpRisesAndLands() {
    var f = Spawn();
    Run(f, 60);

    var highest = FP._0;
    Player* player = null;
    for (var i = 0; i < 60; i++) {
      // Jump is held on all 60 frames. The player must still rise above y 3 and be back on the
      // floor at y 1, grounded, by the end.
      player = Run(f, 1, new UsableInput { Jump = true });
      highest = FPMath.Max(highest, player->Transform2D.Position.Y);
    }

    Assert.True(highest > 3, $"rose to {highest}");
    Assert.Equal(1f, player->Transform2D.Position.Y.AsFloat, 2);
    Assert.True(player->PlayerMovement.Contact.Grounded);
  }

  [Fact]
  public void AirJumpsAreLimitedAndADashGoesAtItsSpeedForItsDuration() {
    var f = Spawn();
    var settings = GameSettings.Instance.PlayerSettings;
    settings.MaxNumberOfAirJumps = 1;
    settings.AirJumpSpeed = 10;
    settings.DashDuration = FP._0_20;
    settings.DashSpeedMultiplier = 20;
    settings.DashSpeedOverTime.Keys = new[] { new FPAnimationCurve.Keyframe { Value = 1 } };
    Run(f, 60);

    // The ground jump leaves the floor, and the five released frames make the next press a new
    // one.
    Run(f, 1, new UsableInput { Jump = true });
    Run(f, 5);
    // The single air jump sets the vertical velocity to AirJumpSpeed 10. After another release, a
    // third press finds no air jump left.
    Assert.Equal(10, Run(f, 1, new UsableInput { Jump = true })->PlayerMovement.Velocity.Y.AsInt);
    Run(f, 1);
    Assert.True(Run(f, 1, new UsableInput { Jump = true })->PlayerMovement.Velocity.Y < 10);

    var player = Run(f, 1, new UsableInput { Dash = true, MoveAngleAboveThreshold = true, MoveAngle = 180 });
    Assert.Equal(MovementMode.Dash, player->PlayerMovement.Mode);
    // A dash aimed at 180 degrees goes left at -20, matching DashSpeedMultiplier 20 with the speed
    // curve held at 1.
    Assert.Equal(-20f, player->PlayerMovement.Velocity.X.AsFloat, 1);
    // Fifteen frames later the 0.2 DashDuration has run out and the mode has changed.
    Run(f, 15);
    Assert.NotEqual(MovementMode.Dash, player->PlayerMovement.Mode);
  }

  [Fact]
  public void APausedPlayerNeitherFiresNorJumpsNorDashesUntilTheRoundIsResumed() {
    var f = Spawn();
    GameSettings.Instance.PlayerSettings.DashDuration = 1;
    var player = Run(f, 60);
    var velocity = player->PlayerMovement.Velocity;
    // Fire and Jump arrive while paused, and Dash on the frame the pause is lifted. The jump after
    // that still falls in PauseResume, so velocity, DashStartTime and the one round are all
    // unchanged.
    f.SetPlayerCommand(0, new PauseCommand(true));
    Run(f, 1, new UsableInput { Fire = true, Jump = true });
    f.SetPlayerCommand(0, new PauseCommand(false));
    Run(f, 1, new UsableInput { Dash = true });
    f.ClearPlayerCommands();
    Run(f, 1, new UsableInput { Jump = true });
    Assert.Equal((RoundState.PauseResume, velocity, FP._0, 1), (f.Global->Round.State, player->PlayerMovement.Velocity, player->PlayerMovement.DashStartTime, player->Shots.Count));

    // After 180 frames the round is back in Play, and fire and jump take effect: the player is
    // airborne and the round is spent.
    Run(f, 180);
    Run(f, 1, new UsableInput { Fire = true, Jump = true });
    Assert.Equal((RoundState.Play, MovementMode.Air, 0), (f.Global->Round.State, player->PlayerMovement.Mode, player->Shots.Count));
  }

  [Fact]
  public void HoldingAgainstAWallSlowsTheFallAndAWallJumpPushesOff() {
    var f = Spawn();
    var settings = GameSettings.Instance.PlayerSettings;
    settings.WallFriction = 20;
    settings.HorizontalWallJumpSpeed = 8;
    settings.VerticalWallJumpSpeed = 10;
    var right = new UsableInput { MoveDirection = 1, Jump = true };
    // Ninety frames of walking right bring the player against the wall. Holding jump with right
    // then keeps it in Wall mode, falling at between 0 and 2 units a second.
    Run(f, 90, new UsableInput { MoveDirection = 1 });
    Run(f, 1, right);

    var player = Run(f, 40, right);
    Assert.Equal(MovementMode.Wall, player->PlayerMovement.Mode);
    Assert.InRange(player->PlayerMovement.Velocity.Y.AsFloat, -2f, 0f);

    // Releasing jump for a frame makes the next press new. The wall jump then pushes away at
    // HorizontalWallJumpSpeed 8, leftward, and upward near VerticalWallJumpSpeed 10.
    Run(f, 1, new UsableInput { MoveDirection = 1 });
    player = Run(f, 1, right);
    Assert.Equal(-8f, player->PlayerMovement.Velocity.X.AsFloat, 0);
    Assert.True(player->PlayerMovement.Velocity.Y > 9);
  }

  [Theory]
  [InlineData(1, 1, 0)]
  [InlineData(0, 0, 0)]
  public void FiringSpendsARoundAndMakesABulletOnlyWithAmmunition(int ammunition, int bullets, int left) {
    // Two presses of Fire are separated by a released frame. With one round, only the first makes
    // a bullet and leaves 0; with none, no bullet appears.
    var f = Spawn(ammunition);
    Run(f, 60);

    Run(f, 1, new UsableInput { Fire = true });
    Run(f, 1);
    var player = Run(f, 1, new UsableInput { Fire = true });

    var all = f.GetAllBullets();
    var count = 0;
    while (all.Next()) count++;
    Assert.Equal(bullets, count);
    Assert.Equal(left, player->Shots.Count);
  }
}
