using System.Linq;
using Photon.Deterministic;
using Quantum;
using Quantum.Core;
using Quantum.Retimed.Assets;
using Quantum.Retimed.Systems;
using Quantum.Retimed.Systems.StoryMode;

/// <summary>
/// Builds a Frame as the engine does (systems of SystemSetup that exist so far, in its order;
/// OnInit; then each tick: player data, culling, enabled systems, cleanup, events) on a small level:
/// a floor from x -10 to 10 with its top at y 0.
/// </summary>
public static class Simulation {
  public static SystemBase[] Systems() => new SystemBase[] {
    new PhysicsSystemPre(), new InputSystem(), new FlyerSystem(), new JumperSystem(), new WalkerSystem(),
    new LevelSelectionSystem(), new BulletRippleSystem(), new DeathSystem(), new TransformSystem(),
    new AmmunitionSystem(), new LifeSpanSystem(), new AchievementSystem(), new ChatSystem(), new FrameCalculated()
  };

  public static RuntimeConfig Level() {
    DB.Clear();
    var level = new LevelData { Guid = "level", PlayArea = new FPBounds2D(FPVector2.Zero, new FPVector2(20, 12)) };
    var floor = new MapStaticCollider2D { ShapeType = DynamicShapeType.Box, Position = new FPVector2(0, -1), BoxExtents = new FPVector2(10, 1) };
    var map = new Map { Guid = "map", UserAsset = level, WorldSize = 100, StaticColliders2D = new[] { floor } };
    var config = new SimulationConfig { Guid = "config" };
    config.Physics.Gravity = new FPVector2(0, -10);
    DB.Add(level);
    DB.Add(map);
    DB.Add(config);
    return new RuntimeConfig { Seed = 7, Map = map, SimulationConfig = config, RoundSettings = new RoundSettings() };
  }

  public static Frame Create(RuntimeConfig config = null, bool crossPlatformChecksum = false) {
    config ??= Level();
    var session = new DeterministicSessionConfig { PlayerCount = Constants.MAX_PLAYER_COUNT, ChecksumCrossPlatformDeterminism = crossPlatformChecksum };
    var f = new Frame(new FrameContext(), Systems(), config, config.SimulationConfig.Instance, session, 60);
    foreach (var system in f.Systems) system.OnInit(f);
    return f;
  }

  public static void Step(Frame f, int frames = 1, IDeterministicGame game = null) {
    for (var i = 0; i < frames; i++) {
      f.Number++;
      ((IFrameInternal)f).UpdatePlayerData();
      f.PreSimulatePrepare();
      foreach (var system in f.Systems.Where(s => f.SystemIsEnabled(s.RuntimeIndex))) system.Update(f);
      f.PostSimulateCleanup();
      EventBase.RaiseAll(((IFrameInternal)f).EventHead, game);
      f.Reset();
    }
  }
}
