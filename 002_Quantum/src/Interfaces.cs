namespace Quantum {
  using Physics2D;

  /// <summary>
  /// Each signal interface pairs a handler with RuntimeIndex, which gives the handler's position
  /// among the frame's registered systems.
  /// </summary>
  public unsafe interface ISignalOnAmmunitionCrateCreated {
    int RuntimeIndex { get; }
    void OnAmmunitionCrateCreated(Frame f, AmmunitionCrate* entity);
  }

  public unsafe interface ISignalOnAmmunitionCrateDestroy {
    int RuntimeIndex { get; }
    void OnAmmunitionCrateDestroy(Frame f, AmmunitionCrate* entity);
  }

  public unsafe interface ISignalOnBombCreated {
    int RuntimeIndex { get; }
    void OnBombCreated(Frame f, Bomb* entity);
  }

  public unsafe interface ISignalOnBombDestroy {
    int RuntimeIndex { get; }
    void OnBombDestroy(Frame f, Bomb* entity);
  }

  public unsafe interface ISignalOnBulletCreated {
    int RuntimeIndex { get; }
    void OnBulletCreated(Frame f, Bullet* entity);
  }

  public unsafe interface ISignalOnBulletDestroy {
    int RuntimeIndex { get; }
    void OnBulletDestroy(Frame f, Bullet* entity);
  }

  /// <summary>
  /// Created and Destroy signals come in pairs per entity kind and receive a pointer into the
  /// frame's entity storage.
  /// </summary>
  public unsafe interface ISignalOnBulletRippleCreated {
    int RuntimeIndex { get; }
    // This method is called whenever the OnBulletRippleCreated event is raised.
    void OnBulletRippleCreated(Frame f, BulletRipple* entity);
  }

  public unsafe interface ISignalOnBulletRippleDestroy {
    int RuntimeIndex { get; }
    void OnBulletRippleDestroy(Frame f, BulletRipple* entity);
  }

  public unsafe interface ISignalOnDecoilCreated {
    int RuntimeIndex { get; }
    void OnDecoilCreated(Frame f, Decoil* entity);
  }

  public unsafe interface ISignalOnDecoilDestroy {
    int RuntimeIndex { get; }
    void OnDecoilDestroy(Frame f, Decoil* entity);
  }

  /// <summary>
  /// Takes collision info by value and no entity pointer, so this interface is not marked unsafe.
  /// </summary>
  public interface ISignalOnCollisionDynamic {
    int RuntimeIndex { get; }
    // This method is called whenever the OnCollisionDynamic event is raised.
    void OnCollisionDynamic(Frame f, DynamicCollisionInfo info);
  }

  public interface ISignalOnCollisionStatic {
    int RuntimeIndex { get; }
    // This method is called whenever the OnCollisionStatic event is raised.
    void OnCollisionStatic(Frame f, StaticCollisionInfo info);
  }

  /// <summary>
  /// Player-specific variant that also passes the player pointer next to the static collision info.
  /// </summary>
  public unsafe interface ISignalOnCollisionStaticPlayer {
    int RuntimeIndex { get; }
    // This method is called whenever the OnCollisionStaticPlayer event is raised.
    void OnCollisionStaticPlayer(Frame f, Player* player, StaticCollisionInfo info);
  }

  public unsafe interface ISignalOnCollisionStaticBomb {
    int RuntimeIndex { get; }
    // This method is called whenever the OnCollisionStaticBomb event is raised.
    void OnCollisionStaticBomb(Frame f, Bomb* bomb, StaticCollisionInfo info);
  }

  public unsafe interface ISignalOnDestructionPieceCreated {
    int RuntimeIndex { get; }
    // This method is called whenever the OnDestructionPieceCreated event is raised.
    void OnDestructionPieceCreated(Frame f, DestructionPiece* entity);
  }

  public unsafe interface ISignalOnDestructionPieceDestroy {
    int RuntimeIndex { get; }
    // This method is called whenever the OnDestructionPieceDestroy event is raised.
    void OnDestructionPieceDestroy(Frame f, DestructionPiece* entity);
  }

  public unsafe interface ISignalOnEnemySpawnerCreated {
    int RuntimeIndex { get; }
    void OnEnemySpawnerCreated(Frame f, EnemySpawner* entity);
  }

  public unsafe interface ISignalOnEnemySpawnerDestroy {
    int RuntimeIndex { get; }
    void OnEnemySpawnerDestroy(Frame f, EnemySpawner* entity);
  }

  /// <summary>
  /// Generic variant that gets the base Entity pointer rather than a typed one.
  /// </summary>
  public unsafe interface ISignalOnEntityCreated {
    int RuntimeIndex { get; }
    // This method is called whenever the OnEntityCreated event is raised.
    void OnEntityCreated(Frame f, Entity* entity);
  }

  public unsafe interface ISignalOnEntityDestroy {
    int RuntimeIndex { get; }
    // This method is called whenever the OnEntityDestroy event is raised.
    void OnEntityDestroy(Frame f, Entity* entity);
  }

  public unsafe interface ISignalOnFlyerCreated {
    int RuntimeIndex { get; }
    void OnFlyerCreated(Frame f, Flyer* entity);
  }

  public unsafe interface ISignalOnFlyerDestroy {
    int RuntimeIndex { get; }
    void OnFlyerDestroy(Frame f, Flyer* entity);
  }

  public unsafe interface ISignalOnIcicleCreated {
    int RuntimeIndex { get; }
    void OnIcicleCreated(Frame f, Icicle* entity);
  }

  public unsafe interface ISignalOnIcicleDestroy {
    int RuntimeIndex { get; }
    void OnIcicleDestroy(Frame f, Icicle* entity);
  }

  public unsafe interface ISignalOnJumperCreated {
    int RuntimeIndex { get; }
    void OnJumperCreated(Frame f, Jumper* entity);
  }

  public unsafe interface ISignalOnJumperDestroy {
    int RuntimeIndex { get; }
    void OnJumperDestroy(Frame f, Jumper* entity);
  }

  public unsafe interface ISignalOnMovingPlatformColliderCreated {
    int RuntimeIndex { get; }
    // This method is called whenever the OnMovingPlatformColliderCreated event is raised.
    void OnMovingPlatformColliderCreated(Frame f, MovingPlatformCollider* entity);
  }

  public unsafe interface ISignalOnMovingPlatformColliderDestroy {
    int RuntimeIndex { get; }
    // This method is called whenever the OnMovingPlatformColliderDestroy event is raised.
    void OnMovingPlatformColliderDestroy(Frame f, MovingPlatformCollider* entity);
  }

  public unsafe interface ISignalOnMovingPlatformCreated {
    int RuntimeIndex { get; }
    // This method is called whenever the OnMovingPlatformCreated event is raised.
    void OnMovingPlatformCreated(Frame f, MovingPlatform* entity);
  }

  public unsafe interface ISignalOnMovingPlatformDestroy {
    int RuntimeIndex { get; }
    // This method is called whenever the OnMovingPlatformDestroy event is raised.
    void OnMovingPlatformDestroy(Frame f, MovingPlatform* entity);
  }

  /// <summary>
  /// Agent and entity pointers refer to the same entity reached by navigation.
  /// </summary>
  public unsafe interface ISignalOnNavMeshTargetReached {
    int RuntimeIndex { get; }
    // This method is called whenever the OnNavMeshTargetReached event is raised.
    void OnNavMeshTargetReached(Frame f, Quantum.Core.NavMeshAgent* agent, Entity* entity);
  }

  /// <summary>
  /// Called for a pair of agents: agentA belongs to entityA and agentB to entityB, and data is
  /// shared between both.
  /// </summary>
  public unsafe interface ISignalOnNavMeshUpdateAvoidance {
    int RuntimeIndex { get; }
    // This method is called whenever the OnNavMeshUpdateAvoidance event is raised.
    void OnNavMeshUpdateAvoidance(Frame f, Quantum.Core.NavMeshAgent* agentA, Entity* entityA, Quantum.Core.NavMeshAgent* agentB, Entity* entityB, Quantum.Core.NavMeshAgentAvoidanceData* data);
  }

  public unsafe interface ISignalOnNavMeshUpdateSteering {
    int RuntimeIndex { get; }
    // This method is called whenever the OnNavMeshUpdateSteering event is raised.
    void OnNavMeshUpdateSteering(Frame f, Quantum.Core.NavMeshAgent* agent, Entity* entity, Quantum.Core.NavMeshAgentSteeringData* data);
  }

  public unsafe interface ISignalOnPlayerCreated {
    int RuntimeIndex { get; }
    // This method is called whenever the OnPlayerCreated event is raised.
    void OnPlayerCreated(Frame f, Player* entity);
  }

  /// <summary>
  /// Receives a PlayerRef rather than an entity pointer, so it can fire for a player who has no
  /// entity.
  /// </summary>
  public interface ISignalOnPlayerDataSet {
    int RuntimeIndex { get; }
    // This method is called whenever the OnPlayerDataSet event is raised.
    void OnPlayerDataSet(Frame f, PlayerRef player);
  }

  public unsafe interface ISignalOnPlayerDestroy {
    int RuntimeIndex { get; }
    // This method is called whenever the OnPlayerDestroy event is raised.
    void OnPlayerDestroy(Frame f, Player* entity);
  }

  public unsafe interface ISignalOnPlayerHitboxPartCreated {
    int RuntimeIndex { get; }
    // This method is called whenever the OnPlayerHitboxPartCreated event is raised.
    void OnPlayerHitboxPartCreated(Frame f, PlayerHitboxPart* entity);
  }

  public unsafe interface ISignalOnPlayerHitboxPartDestroy {
    int RuntimeIndex { get; }
    // This method is called whenever the OnPlayerHitboxPartDestroy event is raised.
    void OnPlayerHitboxPartDestroy(Frame f, PlayerHitboxPart* entity);
  }

  public unsafe interface ISignalOnSlowmotionParticleEffectCreated {
    int RuntimeIndex { get; }
    // This method is called whenever the OnSlowmotionParticleEffectCreated event is raised.
    void OnSlowmotionParticleEffectCreated(Frame f, SlowmotionParticleEffect* entity);
  }

  public unsafe interface ISignalOnSlowmotionParticleEffectDestroy {
    int RuntimeIndex { get; }
    // This method is called whenever the OnSlowmotionParticleEffectDestroy event is raised.
    void OnSlowmotionParticleEffectDestroy(Frame f, SlowmotionParticleEffect* entity);
  }

  public unsafe interface ISignalOnSlowmotionSoundEffectCreated {
    int RuntimeIndex { get; }
    // This method is called whenever the OnSlowmotionSoundEffectCreated event is raised.
    void OnSlowmotionSoundEffectCreated(Frame f, SlowmotionSoundEffect* entity);
  }

  public unsafe interface ISignalOnSlowmotionSoundEffectDestroy {
    int RuntimeIndex { get; }
    // This method is called whenever the OnSlowmotionSoundEffectDestroy event is raised.
    void OnSlowmotionSoundEffectDestroy(Frame f, SlowmotionSoundEffect* entity);
  }

  public unsafe interface ISignalOnSpecialLevelColliderCreated {
    int RuntimeIndex { get; }
    // This method is called whenever the OnSpecialLevelColliderCreated event is raised.
    void OnSpecialLevelColliderCreated(Frame f, SpecialLevelCollider* entity);
  }

  public unsafe interface ISignalOnSpecialLevelColliderDestroy {
    int RuntimeIndex { get; }
    // This method is called whenever the OnSpecialLevelColliderDestroy event is raised.
    void OnSpecialLevelColliderDestroy(Frame f, SpecialLevelCollider* entity);
  }

  public unsafe interface ISignalOnTeleporterCreated {
    int RuntimeIndex { get; }
    // This method is called whenever the OnTeleporterCreated event is raised.
    void OnTeleporterCreated(Frame f, Teleporter* entity);
  }

  public unsafe interface ISignalOnTeleporterDestroy {
    int RuntimeIndex { get; }
    // This method is called whenever the OnTeleporterDestroy event is raised.
    void OnTeleporterDestroy(Frame f, Teleporter* entity);
  }

  public interface ISignalOnTriggerDynamic {
    int RuntimeIndex { get; }
    // This method is called whenever the OnTriggerDynamic event is raised.
    void OnTriggerDynamic(Frame f, DynamicCollisionInfo info);
  }

  public interface ISignalOnTriggerStatic {
    int RuntimeIndex { get; }
    // This method is called whenever the OnTriggerStatic event is raised.
    void OnTriggerStatic(Frame f, StaticCollisionInfo info);
  }

  public unsafe interface ISignalOnTriggerStaticPlayer {
    int RuntimeIndex { get; }
    // This method is called whenever the OnTriggerStaticPlayer event is raised.
    void OnTriggerStaticPlayer(Frame f, Player* player, StaticCollisionInfo info);
  }

  public unsafe interface ISignalOnTriggerStaticBomb {
    int RuntimeIndex { get; }
    // This method is called whenever the OnTriggerStaticBomb event is raised.
    void OnTriggerStaticBomb(Frame f, Bomb* bomb, StaticCollisionInfo info);
  }

  public unsafe interface ISignalOnWalkerCreated {
    int RuntimeIndex { get; }
    void OnWalkerCreated(Frame f, Walker* entity);
  }

  public unsafe interface ISignalOnWalkerDestroy {
    int RuntimeIndex { get; }
    void OnWalkerDestroy(Frame f, Walker* entity);
  }
}
