/*
 * Runs story-mode enemies on the test level, using enemy settings registered on the fly. It covers
 * waves spawned from mission phases, each enemy kind's movement, and how hits stun, kill and drop
 * bombs. Add registers settings in DB under a fixed GUID with 2 health and radius 1. Level adds a
 * wall and two enemy spawn points and writes the shared spawn settings. Phase builds a phase of
 * one wave and one pattern. Flyers lists live flyers and KillFlyers hits each one to death. DB and
 * GameSettings.Instance are shared, so each test sets what it relies on before creating its frame.
 */
using System.Collections.Generic;
using System.Linq;
using Photon.Deterministic;
using Quantum;
using Quantum.Core;
using Quantum.Retimed;
using Quantum.Retimed.Assets;
using Quantum.Retimed.Systems;
using Xunit;
using Assert = Xunit.Assert;
using Sim = Quantum.Retimed.Assets;

/// <summary>
/// Story mode on the test level: enemies of radius 1 (centre at y 1 on the floor), a wall from x 4.
/// </summary>
public unsafe class StoryModeTests {
  /// <summary>
  /// Health 2 means an enemy dies on its second hit, which KillFlyers and the hit test rely on.
  /// </summary>
  static T Add<T>(T enemy, string guid) where T : EnemySettings {
    enemy.Guid = guid;
    enemy.Health = 2;
    enemy.Radius = 1;
    DB.Add(enemy);
    return enemy;
  }

  static RuntimeConfig Level() {
    var config = Simulation.Level();
    var map = config.Map.Instance;
    // The first static collider is kept. The added box is centred at (5, 5) with half extents (1,
    // 5), so it spans x 4 to 6 and y 0 to 10: the wall from x 4.
    map.StaticColliders2D = new[] { map.StaticColliders2D[0], new MapStaticCollider2D { ShapeType = DynamicShapeType.Box, Position = new FPVector2(5, 5), BoxExtents = new FPVector2(1, 5) } };
    ((LevelData)map.UserAsset.Instance).EnemySpawnPoints = new[] {
      new EnemySpawnPoint { SpawnLocation = EnemySpawnLocation.TopLeft, Point = new FPVector2(-5, 3) },
      new EnemySpawnPoint { SpawnLocation = EnemySpawnLocation.TopRight, Point = new FPVector2(2, 3) } };
    GameSettings.Instance.EnemySpawnSettings = new Sim.EnemySpawnSettings { CapsuleTravelTime = FP._0_50, ExplosionDuration = 1, MaxExplosionRadius = 1, ExplosionRadius = new FPAnimationCurve() };
    return config;
  }

  /// <summary>
  /// The player's local time is reset before it takes part in any step.
  /// </summary>
  static Player* CreatePlayer(Frame f, FPVector2 position) {
    var player = f.CreatePlayer();
    player->Transform2D.Position = position;
    player->LocalTime.Reset();
    return player;
  }

  /// <summary>
  /// Each listed location adds one spawn of the same enemy, all within the single pattern of the
  /// single wave.
  /// </summary>
  static Sim.Phase Phase(EnemySettings enemy, params EnemySpawnLocation[] locations) {
    var spawns = new List<Sim.Phase.EnemySpawn>();
    foreach (var location in locations) spawns.Add(new Sim.Phase.EnemySpawn { Enemy = enemy, EnemySpawnLocation = location });
    return new Sim.Phase { Waves = new[] { new Sim.Phase.Wave { SpawnPatterns = new[] { new Sim.Phase.SpawnPattern { EnemySpawns = spawns.ToArray() } } } } };
  }

  static List<FPVector2> Flyers(Frame f) {
    var positions = new List<FPVector2>();
    for (var flyers = f.GetAllFlyers(); flyers.Next();) positions.Add(flyers.Current->Transform2D.Position);
    return positions;
  }

  /// <summary>
  /// Two hits per flyer use up its 2 health.
  /// </summary>
  static void KillFlyers(Frame f) {
    for (var flyers = f.GetAllFlyers(); flyers.Next();) {
      Quantum.Retimed.EnemySystem.HitEnemy(f, (Entity*)flyers.Current, EntityRef.None);
      Quantum.Retimed.EnemySystem.HitEnemy(f, (Entity*)flyers.Current, EntityRef.None);
    }
  }

  [Fact]
  public void WavesSpawnTheirEnemiesAtTheSpawnPointsAndTheNextStartsWhenTheyAreDead() {
    var config = Level();
    var flyer = Add(new FlyerEnemy(), "flyer");
    // The first phase spawns a flyer at each of the two spawn points. The second phase spawns one
    // at TopRight only.
    var mission = new Sim.Mission { Phases = new[] { Phase(flyer, EnemySpawnLocation.TopLeft, EnemySpawnLocation.TopRight), Phase(flyer, EnemySpawnLocation.TopRight) } };
    GameSettings.Instance.LevelSettings = new Sim.LevelSettings { Levels = new[] { new Sim.Level { Missions = new[] { mission } } } };
    GameSettings.Instance.UiSettings = new Sim.UISettings { EndscreenTimings = new Sim.UISettings.EndscreenTimingSettings() };
    config.RoundSettings.RoundMode = RoundMode.Story;
    var f = Simulation.Create(config);
    // Setting Play directly skips the countdown, so waves begin on the first steps.
    f.Global->Round.State = RoundState.Play;
    var messages = new List<(EIngameMessage, int)>();
    // The phase index is read when the message is raised, which shows whether it came before or
    // after the phase advanced.
    System.Action<EventShowIngameMessage> onMessage = e => messages.Add((e.Message, f.Global->ActiveWave.PhaseIndex));
    EventShowIngameMessage.OnRaised += onMessage;
    try {
      Simulation.Step(f, 60);
      Assert.Equal(new[] { new FPVector2(-5, 3), new FPVector2(2, 3) }, Flyers(f));
      // The first wave's message is raised while PhaseIndex is still -1.
      Assert.Equal(new[] { (EIngameMessage.NewWave, -1) }, messages);

      Simulation.Step(f, 60);
      KillFlyers(f);
      Simulation.Step(f, 60);
      // With both flyers dead, the second phase starts and announces itself at index 0.
      Assert.Equal(new[] { (EIngameMessage.NewWave, -1), (EIngameMessage.NewWave, 0) }, messages);
      Assert.Equal(new[] { new FPVector2(2, 3) }, Flyers(f));

      Simulation.Step(f, 60);
      KillFlyers(f);
      Simulation.Step(f, 2);
      // Killing the last phase's flyer ends the round with no further wave message.
      Assert.Equal(1, f.RuntimeConfig.RoundSettings.NumberOfRoundsPlayed);
      Assert.Equal(2, messages.Count);
    } finally {
      EventShowIngameMessage.OnRaised -= onMessage;
    }
  }

  [Fact]
  public void EachEnemyKindMovesByItsRules() {
    var config = Level();
    ((LevelData)config.Map.Instance.UserAsset.Instance).WalkerTriggers = new[] { new WalkerTrigger { Area = new FPBounds2D(new FPVector2(-1, 1), FPVector2.One), JumpVelocity = new FPVector2(1, 5) } };
    var f = Simulation.Create(config);
    var player = CreatePlayer(f, new FPVector2(-8, 1));
    // The flyer starts at (-2, 6), about 7.8 from the player at (-8, 1), which is inside its
    // search radius of 8.
    var flyer = (Flyer*)Add(new FlyerEnemy { Speed = 2, SearchRadius = 8, FollowRadius = 10 }, "flyer").Spawn(f, new FPVector2(-2, 6));
    var jumper = (Jumper*)Add(new JumperEnemy { WaitDuration = 1, JumpDelay = FP._0_50, JumpVelocity = new FPVector2(2, 5) }, "jumper").Spawn(f, new FPVector2(0, 1));
    var walker = (Walker*)Add(new WalkerEnemy { WalkSpeed = 3 }, "walker").Spawn(f, new FPVector2(1, 1));
    var bomb = (Bomb*)Add(new BombEnemy { MinBounceSoundInterval = 1, Restitution = FP._0_50, FuseDuration = 3, ExplosionRadius = 3 }, "bomb").Spawn(f, new FPVector2(-6, 4));
    var walkerX = new List<int>();
    var jumperStates = new List<JumperState>();
    // Each step records the walker's whole-number X, and the jumper's state only when it differs
    // from the last one recorded.
    for (var i = 0; i < 200; i++) {
      Simulation.Step(f);
      walkerX.Add(walker->Transform2D.Position.X.AsInt);
      if (jumperStates.Count == 0 || jumperStates[^1] != jumper->Fields.State) jumperStates.Add(jumper->Fields.State);
      // After 120 steps, the flyer has closed to within 5 of the player and follows it. The jumper
      // is airborne left of x 0, the bomb has bounced without killing the player, and the walker
      // is jumping from the trigger.
      if (i == 119) {
        Assert.Equal(FlyerState.Follow, flyer->Fields.State);
        Assert.True(FPVector2.Distance(flyer->Transform2D.Position, player->Transform2D.Position) < 5);
        Assert.True(jumper->Transform2D.Position.Y > 1 && jumper->Transform2D.Position.X < 0);
        Assert.True(bomb->Fields.LastBounce > 0 && player->PlayerDeath.State == DeathState.Alive);
        Assert.True(walker->Fields.State == WalkerState.Jump && walker->Transform2D.Position.Y > 1);
      }
    }

    // In 200 steps the jumper runs exactly one cycle: wait, delay, jump, then wait again.
    Assert.Equal(new[] { JumperState.Waiting, JumperState.DelayingJump, JumperState.Jumping, JumperState.Waiting }, jumperStates);
    Assert.Equal(2, walkerX.Max());
    // The whole-number X never passes 2. After that the walker ends up walking back with direction
    // -1.
    Assert.True(walkerX[^1] < 2 && walker->Fields.WalkDirection == -1 && walker->Fields.State == WalkerState.Walk);
    // Within 200 steps the bomb's 3 s fuse has run out, it is gone, and the player has died.
    Assert.False(f.GetAllBombs().Next());
    Assert.Equal(DeathState.Dead, player->PlayerDeath.State);
    var walking = (WalkerEnemy)walker->Enemy.Settings;
    // The walker refers to this settings object, so raising charge range and speed to 9 changes it
    // while it is live.
    walking.ChargeRange = walking.ChargeSpeed = 9;
    walker->Fields.WalkDirection = 1;
    // The walker faces right toward a new player at (3, 1).
    CreatePlayer(f, new FPVector2(3, 1));
    Simulation.Step(f, 2);
    Assert.True(walker->Fields.State == WalkerState.Charge && f.SlowmotionSoundEffectExists(walker->Fields.RunSound));
    Simulation.Step(f, 60);
    // Once the charge ends, the walker walks again and its run sound no longer exists.
    Assert.True(walker->Fields.State == WalkerState.Walk && !f.SlowmotionSoundEffectExists(walker->Fields.RunSound));
  }

  [Fact]
  public void AnEnemyHitByABulletIsStunnedAndDiesWhenItsHealthIsGoneDroppingItsBombs() {
    var f = Simulation.Create(Level());
    var bomb = Add(new BombEnemy { MinBounceSoundInterval = 1, FuseDuration = 10 }, "bomb");
    var jumper = (Jumper*)Add(new JumperEnemy { DeathDropCount = 2, DeathBomb = bomb, HitStunnDuration = 2, InvincibleDuration = 1 }, "jumper").Spawn(f, new FPVector2(0, 1));
    var bullet = f.CreateBullet();
    bullet->Transform2D.Position = new FPVector2(-3, 1);
    // The bullet uses the player's bullet settings and flies right at 20 from (-3, 1) toward the
    // jumper at (0, 1).
    bullet->BulletComponent.Settings = GameSettings.Instance.PlayerSettings.Bullet;
    bullet->BulletComponent.Velocity = new FPVector2(20, 0);
    bullet->LocalTime.Reset();
    Simulation.Step(f, 60);
    Assert.False(f.GetAllBullets().Next());
    Assert.Equal(JumperState.Waiting, jumper->Fields.State);
    // The bullet is used up, and the jumper has lost one of its 2 health and is waiting again.
    Assert.Equal(1, jumper->Enemy.Health);

    // The kill counts for the shooter's player slot (1, on the first player entity); a bomb killed by no player counts for nobody.
    var player = CreatePlayer(f, new FPVector2(-8, 1));
    player->Fields.PlayerRef = 1;
    var stats = new List<(StatType, PlayerRef)>();
    System.Action<EventIncreaseStat> onStat = e => stats.Add((e.Stat, e.Player));
    EventIncreaseStat.OnRaised += onStat;
    try {
      // HitEnemy returns true on the hit that kills. It also counts a crate hit for player slot 1
      // in the achievements.
      Assert.True(Quantum.Retimed.EnemySystem.HitEnemy(f, (Entity*)jumper, player->EntityRef));
      Assert.Equal(1, f.Global->Achievements.Players(1)->CurrentCrateHitCount);
      Simulation.Step(f);
      Assert.False(f.GetAllJumpers().Next());
      var bombs = f.GetAllBombs();
      // The dead jumper is removed on the next step, and exactly two bombs are dropped, matching
      // DeathDropCount 2.
      Assert.True(bombs.Next() && bombs.Next() && !bombs.Next());
      bombs = f.GetAllBombs();
      bombs.Next();
      Quantum.Retimed.EnemySystem.HitEnemy(f, (Entity*)bombs.Current, EntityRef.None);
      // The first hit leaves the bomb alive and the second kills it. With no killer entity, no
      // stat is raised.
      Assert.True(Quantum.Retimed.EnemySystem.HitEnemy(f, (Entity*)bombs.Current, EntityRef.None));
      Simulation.Step(f);
    } finally {
      EventIncreaseStat.OnRaised -= onStat;
    }
    Assert.Equal(new[] { (StatType.EnemyKilled, (PlayerRef)1) }, stats);
  }
}
