/*
 * Drives bullets through the simulation to check team kills, the player's death and respawn cycle,
 * and how walls and other bullets destroy, pass or reflect them according to the game modifiers.
 * Fire and CreatePlayer build entities straight on a frame rather than through spawn commands, so
 * every field the systems read is set by hand. Tests end by inspecting what GetAllBullets still
 * finds.
 */
using System.Collections.Generic;
using System.Linq;
using Photon.Deterministic;
using Quantum;
using Quantum.Core;
using Xunit;
using Assert = Xunit.Assert;

/// <summary>
/// Bullets flying right at 20 units a second along y 1 over the test level's floor.
/// </summary>
public unsafe class BulletTests {
  /// <summary>
  /// WallBounceLeft is the number of reflections allowed. With 0, the Bounce modifier destroys the
  /// bullet, as the fourth wall case expects.
  /// </summary>
  static Bullet* Fire(Frame f, int team, int bounces = 0, int x = -3, int speed = 20) {
    var bullet = f.CreateBullet();
    bullet->Transform2D.Position = new FPVector2(x, 1);
    bullet->TeamID.ID = team;
    bullet->BulletComponent.Settings = GameSettings.Instance.PlayerSettings.Bullet;
    bullet->LocalTime.Reset();
    bullet->BulletComponent.Velocity = new FPVector2(speed, 0);
    bullet->BulletComponent.WallBounceLeft = bounces;
    return bullet;
  }

  static Player* CreatePlayer(Frame f, int team, FPVector2 position) {
    var player = f.CreatePlayer();
    player->Transform2D.Position = position;
    player->TeamID.ID = team;
    player->LocalTime.Reset();
    // The kinematic box, 1 wide and 2 high, sits on GameSettings.PlayerLayer and is what the
    // bullet collides with.
    player->DynamicBody.InitKinematic(new DynamicShapeConfig { ColliderType = DynamicShapeType.Box, BoxExtents = new FPVector2(FP._0_50, 1) });
    player->DynamicBody.Layer = GameSettings.Instance.PlayerLayer;
    return player;
  }

  [Fact]
  public void ABulletKillsAPlayerOfAnotherTeamWhoComesBackThroughTheDeathStates() {
    var config = Simulation.Level();
    ((LevelData)config.Map.Instance.UserAsset.Instance).SpawnPoints = new[] { new FPVector2(6, 1) };
    var f = Simulation.Create(config);
    var teammate = CreatePlayer(f, 1, new FPVector2(-1, 1));
    // The team-2 player at x 3 walks right into the team-1 bullet from x -3. The team-1 teammate
    // at x -1 stands in the same path and must survive it.
    var player = CreatePlayer(f, 2, new FPVector2(3, 1));
    player->PlayerMovement.Velocity = new FPVector2(1, 0);
    GameSettings.Instance.PlayerSettings.StartAmmunition = 2;
    Fire(f, 1);
    var died = new List<EntityRef>();
    System.Action<EventOnPlayerDied> onDied = e => died.Add(e.Player);
    // Handlers on static events are removed in finally so a failing assertion can't leave them
    // attached for later tests.
    EventOnPlayerDied.OnRaised += onDied;
    var states = new List<DeathState>();
    try {
      for (var i = 0; i < 300; i++) {
        Simulation.Step(f);
        // Only changes are recorded, so the list becomes the sequence of death states the player
        // passes through over 300 frames.
        if (states.Count == 0 || states.Last() != player->PlayerDeath.State) states.Add(player->PlayerDeath.State);
      }
    } finally {
      EventOnPlayerDied.OnRaised -= onDied;
    }

    Assert.Equal(new[] { player->EntityRef }, died);
    Assert.Equal(DeathState.Alive, teammate->PlayerDeath.State);
    Assert.Equal(new[] { DeathState.Alive, DeathState.Dead, DeathState.Respawn, DeathState.Reasembly, DeathState.Invincible, DeathState.Alive }, states);
    // Respawn places the player at the level's only spawn point, (6,1), with zero velocity.
    Assert.Equal(new FPVector2(6, 1), player->Transform2D.Position);
    Assert.True(player->PlayerMovement.Velocity == FPVector2.Zero && player->Shots.Count == 2);
    Assert.False(f.GetAllBullets().Next());
    Assert.False(f.GetAllDestructionPieces().Next());
  }

  [Theory]
  [InlineData(CollisionType.BounceOrDestroy, WallType.Bounce, 1, "bounce")]
  [InlineData(CollisionType.BounceOrDestroy, WallType.Destroy, 1, "destroy")]
  [InlineData(CollisionType.Bounce, (WallType)0, 1, "bounce")]
  [InlineData(CollisionType.Bounce, (WallType)0, 0, "destroy")]
  [InlineData(CollisionType.Destroy, WallType.Bounce, 1, "destroy")]
  [InlineData(CollisionType.Destroy, WallType.Pass, 1, "pass")]
  [InlineData(CollisionType.Ignore, (WallType)0, 1, "pass")]
  [InlineData(CollisionType.Ignore, WallType.FinalWall, 1, "destroy")]
  public void ABulletBouncesPassesOrIsDestroyedByTheWallTypeAndTheModifier(CollisionType collision, WallType wallType, int bounces, string expected) {
    // Each case adds a wall with the given WallType centred at x 3, with faces at 2.5 and 3.5, and
    // fires from x -3. After 30 frames, "bounce" means the bullet is back left of x 2 moving left,
    // "pass" means it is beyond x 4, and "destroy" means no bullet is left. A FinalWall destroys
    // even under Ignore, and a Pass wall lets the bullet through even under Destroy.
    var config = Simulation.Level();
    var wall = new LevelCollider { Guid = "wall", WallType = wallType };
    // Registering the LevelCollider in DB lets the static collider's Asset refer to it.
    DB.Add(wall);
    var map = config.Map.Instance;
    map.StaticColliders2D = map.StaticColliders2D.Append(new MapStaticCollider2D {
      ShapeType = DynamicShapeType.Box, Position = new FPVector2(3, 3), BoxExtents = new FPVector2(FP._0_50, 3), Asset = wall
    }).ToArray();
    GameSettings.Instance.Modifier.BulletWallCollisionType = collision;
    var f = Simulation.Create(config);
    var bullet = Fire(f, 1, bounces);

    Simulation.Step(f, 30);

    var alive = f.GetAllBullets().Next();
    Assert.Equal(expected != "destroy", alive);
    if (expected == "bounce") Assert.True(bullet->Transform2D.Position.X < 2 && bullet->BulletComponent.Velocity.X < 0);
    if (expected == "pass") Assert.True(bullet->Transform2D.Position.X > 4);
  }

  [Theory]
  [InlineData(CollisionType.Destroy, 0)]
  [InlineData(CollisionType.Bounce, 2)]
  [InlineData(CollisionType.BounceOrDestroy, 1)]
  public void BulletsMeetingHeadOnBounceOrAreDestroyedAsTheModifierSays(CollisionType collision, int left) {
    // The two bullets, of different teams, start 6 apart and close at 40 units a second. With
    // Destroy none remain. With Bounce both turn back. With BounceOrDestroy only the first, which
    // has one bounce left, survives.
    var config = Simulation.Level();
    GameSettings.Instance.Modifier.BulletBulletCollisionType = collision;
    var f = Simulation.Create(config);
    var first = Fire(f, 1, bounces: 1);
    var second = Fire(f, 2, x: 3, speed: -20);

    Simulation.Step(f, 15);

    var bullets = f.GetAllBullets();
    var count = 0;
    while (bullets.Next()) count++;
    Assert.Equal(left, count);
    // The first bullet being left of x -1 and moving left shows it was reflected rather than
    // passed through.
    if (left > 0) Assert.True(first->BulletComponent.Velocity.X < 0 && first->Transform2D.Position.X < -1);
    if (left > 1) Assert.True(second->BulletComponent.Velocity.X > 0);
  }
}
