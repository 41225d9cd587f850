/*
 * Builds the ordered list of systems for the simulation, in the order their steps are meant to
 * run. The order matters where one system uses another's results: the physics pre-step and input
 * come first, slow-motion circles and local time scales are set before time is updated, and the
 * player movement, shooting, acceleration and position steps run in that sequence before bullets,
 * triggers and deaths. FrameCalculated runs last.
 */
using Quantum.Core;
using Quantum.Retimed.Systems;
using Quantum.Retimed.Systems.StoryMode;

namespace Quantum {
  public static class SystemSetup {
    /// <summary>
    /// Each call creates a new array and a new instance of every system.
    /// </summary>
    public static SystemBase[] CreateSystems(RuntimeConfig gameConfig, SimulationConfig simulationConfig) => new SystemBase[] {
        new PhysicsSystemPre(), new InputSystem(), new RoundSystem(), new TimeSystem_SetSlomotionCircles(),
        new TimeSystem_SetLocalTimeScales(), new TimeSystem_UpdateTime(), new TeamTournamentSystem(), new WaveSystem(),
        new EnemySpawnSystem(), new FlyerSystem(), new JumperSystem(), new BombSystem(), new WalkerSystem(), new MovingPlatformSystem(), 
        new TeleporterSystem(), new CharacterSelectionSystem(), new LevelSelectionSystem(), new PlayerSystem(), 
        new PlayerSystem_UpdateMovement(), new PlayerSystem_Shooting(),
        new PlayerSystem_ApplyAccelerations(), new PlayerSystem_UpdatePosition(), new PlayerSystem_UpdateVisualsAndSound(), 
        new PlayerSystem_ApplyHitboxPositions(), new BulletSystem(), new IcicleSystem(), new BulletRippleSystem(), 
        new DeathTriggerSystem(), new BulletDestroyTriggerSystem(),
        new DeathSystem(), new TransformSystem(), new AmmunitionSystem(), new CameraSystem(),
        new LifeSpanSystem(), new AchievementSystem(), new ChatSystem(), new FrameCalculated()
      };
  }
}
