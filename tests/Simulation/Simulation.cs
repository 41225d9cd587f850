/*
 * Builds a small test level, creates a Frame from it and advances that Frame tick by tick without
 * a session. Level fills the static asset DB and GameSettings.Instance, so its results are shared
 * by everything running at the same time. Create calls Level when no config is given and runs each
 * system's OnInit once. Step then repeats the tick phases in the order QuantumGame.OnSimulate
 * uses, but sets no player inputs and checks no checksums.
 */
using System.Linq;
using Photon.Deterministic;
using Quantum;
using Quantum.Core;
using Quantum.Retimed.Assets;
// 001 (Assembly-CSharp) has view twins of some settings in the global namespace.
using Sim = Quantum.Retimed.Assets;

/// <summary>
/// Builds a Frame as the engine does (the systems of SystemSetup; OnInit; then each tick: player
/// data, culling, enabled systems, cleanup, events) on a small level:
/// a floor from x -10 to 10 with its top at y 0, and plain GameSettings the tests adjust.
/// </summary>
public static class Simulation {
  public static RuntimeConfig Level() {
    // Clears the static asset DB first, so each call starts from only the assets added below.
    DB.Clear();
    var level = new LevelData { Guid = "level", PlayArea = new FPBounds2D(FPVector2.Zero, new FPVector2(20, 12)) };
    // A centre of (0, -1) with half-extents of (10, 1) puts the box between y -2 and y 0.
    var floor = new MapStaticCollider2D { ShapeType = DynamicShapeType.Box, Position = new FPVector2(0, -1), BoxExtents = new FPVector2(10, 1) };
    var map = new Map { Guid = "map", UserAsset = level, WorldSize = 100, StaticColliders2D = new[] { floor } };
    var config = new SimulationConfig { Guid = "config" };
    // Each tick the physics step adds Gravity × GravityScale × DeltaTime to a non-kinematic body's
    // velocity, so a body with scale 1 falls faster every tick.
    config.Physics.Gravity = new FPVector2(0, -10);
    // Layers: level 0, player 1, enemy 2, dead parts 3. One skin whose death breaks it into two pieces.
    var pieces = new[] { new Sim.CharacterAnimationSettings.DeathColliders { Collider = new[] {
      new Sim.CharacterAnimationSettings.RotatedBox2D { Extends = new FPVector2(FP._0_20, FP._0_20), Position = new FPVector2(0, FP._0_50) },
      new Sim.CharacterAnimationSettings.RotatedBox2D { Extends = new FPVector2(FP._0_20, FP._0_20), Position = new FPVector2(0, -FP._0_50) } } } };
    var frame = new Sim.CharacterAnimationSettings.AnimationFrame { Bones = new Transform2DOffset[1], SubskinDeathColliders = pieces };
    var animation = new Sim.CharacterAnimationSettings.AnimationData { Duration = 1, Speed = 1, Loop = true, Frames = new[] { frame, frame } };
    var bullet = new BulletSetting { Guid = "bullet", ColliderRadius = FP._0_10 };
    DB.Add(bullet);
    // Each mask is 1 shifted left by a layer number: LevelMask 1 is layer 0, PlayerMask 2 is layer
    // 1 and EnemyMask 4 is layer 2.
    GameSettings.Instance = new GameSettings {
      LevelMask = 1, PlayerLayer = 1, PlayerMask = 2, EnemyLayer = 2, EnemyMask = 4, DeadPartLayer = 3,
      PlayerSettings = new PlayerSettings {
        Bullet = bullet, MaxAmmunition = 3, DeathRespawnDuration = 1, DeathReasemblyDuration = 1, DeathInvincibleDuration = 1, RadialDeathForce = 2,
        ReasemblyEase = new FPAnimationCurve(), DashSpeedOverTime = new FPAnimationCurve(), RepulsionStrength = new FPAnimationCurve()
      },
      CharacterSkinSettings = new[] { new CharacterSkinSetting {
        // Bone 0 is the only bone, since each animation frame has one bone.
        HitboxBones = new[] { 0 },
        AnimationSettings = new Sim.CharacterAnimationSettings { Animations = Enumerable.Repeat(animation, 13).ToArray() }
      } },
      AudioSettings = new Sim.SoundEffectSettings(), ParticleSettings = new ParticleEffectSettings(), AnimationSettings = new Sim.AnimationSettings(),
      DefaultEffectRegion = new EffectRegion { Setting = new EffectRegionSetting() }, Modifier = new Sim.ModifierSetting(),
      GeneralBulletSettings = new GeneralBulletSettings(), AmmunitionSettings = new Sim.AmmunitionSettings { AmmunitionRespawnDurations = new[] { 2 } },
      DefaultCameraSetting = new Sim.CameraSetting(),
      // Enemy spawners made by tests stay in the air.
      EnemySpawnSettings = new Sim.EnemySpawnSettings { CapsuleSpawnDelay = 1000 }
    };
    DB.Add(level);
    DB.Add(map);
    DB.Add(config);
    return new RuntimeConfig { Seed = 7, Map = map, SimulationConfig = config, RoundSettings = new RoundSettings() };
  }

  public static Frame Create(RuntimeConfig config = null, bool crossPlatformChecksum = false) {
    config ??= Level();
    // Using the maximum player count makes every player slot exist in the frame.
    var session = new DeterministicSessionConfig { PlayerCount = Constants.MAX_PLAYER_COUNT, ChecksumCrossPlatformDeterminism = crossPlatformChecksum };
    // The update rate of 60 matches what a session passes as its UpdateFPS.
    var f = new Frame(new FrameContext(), SystemSetup.CreateSystems(config, config.SimulationConfig.Instance), config, config.SimulationConfig.Instance, session, 60);
    foreach (var system in f.Systems) system.OnInit(f);
    return f;
  }

  public static void Step(Frame f, int frames = 1, IDeterministicGame game = null) {
    for (var i = 0; i < frames; i++) {
      // The number is incremented here, whereas OnSimulate sets it from the input's tick.
      f.Number++;
      ((IFrameInternal)f).UpdatePlayerData();
      f.PreSimulatePrepare();
      // Where is evaluated lazily, so a system that an earlier system disables during this tick is
      // skipped.
      foreach (var system in f.Systems.Where(s => f.SystemIsEnabled(s.RuntimeIndex))) system.Update(f);
      f.PostSimulateCleanup();
      // Events are raised with a null game when no game is passed.
      EventBase.RaiseAll(((IFrameInternal)f).EventHead, game);
      f.Reset();
    }
  }
}
