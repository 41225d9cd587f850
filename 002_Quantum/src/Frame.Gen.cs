namespace Quantum {
  using System;
  using System.Collections.Generic;
  using Photon.Deterministic;
  using Quantum.Core;

  /// <summary>
  /// The part of the generated frame that the engine builds it with: initialisation, entity
  /// creation and destruction, component filters, signals and system enabling.
  /// </summary>
  public unsafe partial class Frame {
    public Frame(FrameContext context, SystemBase[] systems, RuntimeConfig runtimeConfig, SimulationConfig simulationConfig, DeterministicSessionConfig sessionConfig, Int32 simulationRate) : base(context) {
      _systems = systems;
      for (Int32 i = 0; i < _systems.Length; ++i) {
        _systems[i].RuntimeIndex = i;
      }
      _runtimeConfig = runtimeConfig;
      _simulationConfig = simulationConfig;
      _sessionConfig = sessionConfig;
      _simulationRate = simulationRate;
      _frameEvents = new FrameEvents(this);
      _frameSignals = new FrameSignals(this);
      _destroy = new Queue<EntityRef>();
      _entityManifoldFilter = new DummyManifoldFilter();
      _animator = new AnimatorUpdater();
      _navMeshUpdater = new NavMeshUpdater();
      _scene3D = new DynamicScene3D();

      AllocGen();
      InitGen();
      _ISignalOnPlayerDataSet = BuildSignalsArray<ISignalOnPlayerDataSet>();
      _ISignalOnEntityCreateSystems = BuildSignalsArray<ISignalOnEntityCreated>();
      _ISignalOnEntityDestroySystems = BuildSignalsArray<ISignalOnEntityDestroy>();
      _ISignalOnCollisionStaticSystems = BuildSignalsArray<ISignalOnCollisionStatic>();
      _ISignalOnTriggerStaticSystems = BuildSignalsArray<ISignalOnTriggerStatic>();

      _globals->DeltaTime = FP._1 / simulationRate;
      _globals->Time.TimeScale = FP._1;
      _globals->RngSession = new RNGSession(runtimeConfig.Seed);
      RNG = &_globals->RngSession;
      for (Int32 i = 0; i < _systems.Length; ++i) {
        if (_systems[i].StartEnabled) {
          _globals->_systemsEnabled |= 1UL << i;
        }
      }
      var map = runtimeConfig.Map.Instance;
      _globals->Map.Asset = map;
      _scene = new DynamicScene(map?.StaticColliders2D);
    }

    public Boolean SystemIsEnabled(Int32 runtimeIndex) {
      return (_globals->_systemsEnabled & (1UL << runtimeIndex)) != 0;
    }

    public Boolean SystemIsEnabled<T>() where T : SystemBase {
      var system = FindSystem<T>();
      return system.Item0 != null && SystemIsEnabled(system.Item1);
    }

    public void SystemEnable<T>() where T : SystemBase {
      var system = FindSystem<T>();
      if (system.Item0 != null && !SystemIsEnabled(system.Item1)) {
        _globals->_systemsEnabled |= 1UL << system.Item1;
        system.Item0.OnEnabled(this);
      }
    }

    public void SystemDisable<T>() where T : SystemBase {
      var system = FindSystem<T>();
      if (system.Item0 != null && SystemIsEnabled(system.Item1)) {
        _globals->_systemsEnabled &= ~(1UL << system.Item1);
        system.Item0.OnDisabled(this);
      }
    }

    /// <summary>
    /// Queues the entity for destruction at the end of the tick; from now on it is no longer found.
    /// </summary>
    public void DestroyEntity(Entity* entity) {
      if (entity == null) return;
      switch (entity->_ref._type) {
        case EntityTypes.Player: DestroyPlayer((Player*)entity); break;
        case EntityTypes.Bullet: DestroyBullet((Bullet*)entity); break;
        case EntityTypes.Teleporter: DestroyTeleporter((Teleporter*)entity); break;
        case EntityTypes.AmmunitionCrate: DestroyAmmunitionCrate((AmmunitionCrate*)entity); break;
        case EntityTypes.DestructionPiece: DestroyDestructionPiece((DestructionPiece*)entity); break;
        case EntityTypes.PlayerHitboxPart: DestroyPlayerHitboxPart((PlayerHitboxPart*)entity); break;
        case EntityTypes.BulletRipple: DestroyBulletRipple((BulletRipple*)entity); break;
        case EntityTypes.SlowmotionSoundEffect: DestroySlowmotionSoundEffect((SlowmotionSoundEffect*)entity); break;
        case EntityTypes.SlowmotionParticleEffect: DestroySlowmotionParticleEffect((SlowmotionParticleEffect*)entity); break;
        case EntityTypes.Decoil: DestroyDecoil((Decoil*)entity); break;
        case EntityTypes.Icicle: DestroyIcicle((Icicle*)entity); break;
        case EntityTypes.Flyer: DestroyFlyer((Flyer*)entity); break;
        case EntityTypes.Jumper: DestroyJumper((Jumper*)entity); break;
        case EntityTypes.Bomb: DestroyBomb((Bomb*)entity); break;
        case EntityTypes.Walker: DestroyWalker((Walker*)entity); break;
        case EntityTypes.EnemySpawner: DestroyEnemySpawner((EnemySpawner*)entity); break;
        case EntityTypes.SpecialLevelCollider: DestroySpecialLevelCollider((SpecialLevelCollider*)entity); break;
        case EntityTypes.MovingPlatform: DestroyMovingPlatform((MovingPlatform*)entity); break;
        case EntityTypes.MovingPlatformCollider: DestroyMovingPlatformCollider((MovingPlatformCollider*)entity); break;
      }
    }

    void QueueDestroy(Entity* entity) {
      if ((entity->_flags & (EntityFlags.Active | EntityFlags.DestroyPending)) != EntityFlags.Active) return;
      entity->_flags |= EntityFlags.DestroyPending;
      _destroy.Enqueue(entity->_ref);
    }

    /// <summary>
    /// Raises the destroy signals and frees the slot; the slot's version moves on, so old references
    /// no longer match.
    /// </summary>
    void DestroyEntityInternal(EntityRef entityRef) {
      switch (entityRef._type) {
        case EntityTypes.Player: {
          var ptr = _entities->Player(entityRef._index);
          if (ptr->_entity._ref._version != entityRef._version) return;
          _frameSignals.OnPlayerDestroy(ptr);
          _frameSignals.OnEntityDestroy(&ptr->_entity);
          EntityDestroy(&ptr->_entity);
          return;
        }
        case EntityTypes.Bullet: {
          var ptr = _entities->Bullet(entityRef._index);
          if (ptr->_entity._ref._version != entityRef._version) return;
          _frameSignals.OnBulletDestroy(ptr);
          _frameSignals.OnEntityDestroy(&ptr->_entity);
          EntityDestroy(&ptr->_entity);
          return;
        }
        case EntityTypes.Teleporter: {
          var ptr = _entities->Teleporter(entityRef._index);
          if (ptr->_entity._ref._version != entityRef._version) return;
          _frameSignals.OnTeleporterDestroy(ptr);
          _frameSignals.OnEntityDestroy(&ptr->_entity);
          EntityDestroy(&ptr->_entity);
          return;
        }
        case EntityTypes.AmmunitionCrate: {
          var ptr = _entities->AmmunitionCrate(entityRef._index);
          if (ptr->_entity._ref._version != entityRef._version) return;
          _frameSignals.OnAmmunitionCrateDestroy(ptr);
          _frameSignals.OnEntityDestroy(&ptr->_entity);
          EntityDestroy(&ptr->_entity);
          return;
        }
        case EntityTypes.DestructionPiece: {
          var ptr = _entities->DestructionPiece(entityRef._index);
          if (ptr->_entity._ref._version != entityRef._version) return;
          _frameSignals.OnDestructionPieceDestroy(ptr);
          _frameSignals.OnEntityDestroy(&ptr->_entity);
          EntityDestroy(&ptr->_entity);
          return;
        }
        case EntityTypes.PlayerHitboxPart: {
          var ptr = _entities->PlayerHitboxPart(entityRef._index);
          if (ptr->_entity._ref._version != entityRef._version) return;
          _frameSignals.OnPlayerHitboxPartDestroy(ptr);
          _frameSignals.OnEntityDestroy(&ptr->_entity);
          EntityDestroy(&ptr->_entity);
          return;
        }
        case EntityTypes.BulletRipple: {
          var ptr = _entities->BulletRipple(entityRef._index);
          if (ptr->_entity._ref._version != entityRef._version) return;
          _frameSignals.OnBulletRippleDestroy(ptr);
          _frameSignals.OnEntityDestroy(&ptr->_entity);
          EntityDestroy(&ptr->_entity);
          return;
        }
        case EntityTypes.SlowmotionSoundEffect: {
          var ptr = _entities->SlowmotionSoundEffect(entityRef._index);
          if (ptr->_entity._ref._version != entityRef._version) return;
          _frameSignals.OnSlowmotionSoundEffectDestroy(ptr);
          _frameSignals.OnEntityDestroy(&ptr->_entity);
          EntityDestroy(&ptr->_entity);
          return;
        }
        case EntityTypes.SlowmotionParticleEffect: {
          var ptr = _entities->SlowmotionParticleEffect(entityRef._index);
          if (ptr->_entity._ref._version != entityRef._version) return;
          _frameSignals.OnSlowmotionParticleEffectDestroy(ptr);
          _frameSignals.OnEntityDestroy(&ptr->_entity);
          EntityDestroy(&ptr->_entity);
          return;
        }
        case EntityTypes.Decoil: {
          var ptr = _entities->Decoil(entityRef._index);
          if (ptr->_entity._ref._version != entityRef._version) return;
          _frameSignals.OnDecoilDestroy(ptr);
          _frameSignals.OnEntityDestroy(&ptr->_entity);
          EntityDestroy(&ptr->_entity);
          return;
        }
        case EntityTypes.Icicle: {
          var ptr = _entities->Icicle(entityRef._index);
          if (ptr->_entity._ref._version != entityRef._version) return;
          _frameSignals.OnIcicleDestroy(ptr);
          _frameSignals.OnEntityDestroy(&ptr->_entity);
          EntityDestroy(&ptr->_entity);
          return;
        }
        case EntityTypes.Flyer: {
          var ptr = _entities->Flyer(entityRef._index);
          if (ptr->_entity._ref._version != entityRef._version) return;
          _frameSignals.OnFlyerDestroy(ptr);
          _frameSignals.OnEntityDestroy(&ptr->_entity);
          EntityDestroy(&ptr->_entity);
          return;
        }
        case EntityTypes.Jumper: {
          var ptr = _entities->Jumper(entityRef._index);
          if (ptr->_entity._ref._version != entityRef._version) return;
          _frameSignals.OnJumperDestroy(ptr);
          _frameSignals.OnEntityDestroy(&ptr->_entity);
          EntityDestroy(&ptr->_entity);
          return;
        }
        case EntityTypes.Bomb: {
          var ptr = _entities->Bomb(entityRef._index);
          if (ptr->_entity._ref._version != entityRef._version) return;
          _frameSignals.OnBombDestroy(ptr);
          _frameSignals.OnEntityDestroy(&ptr->_entity);
          EntityDestroy(&ptr->_entity);
          return;
        }
        case EntityTypes.Walker: {
          var ptr = _entities->Walker(entityRef._index);
          if (ptr->_entity._ref._version != entityRef._version) return;
          _frameSignals.OnWalkerDestroy(ptr);
          _frameSignals.OnEntityDestroy(&ptr->_entity);
          EntityDestroy(&ptr->_entity);
          return;
        }
        case EntityTypes.EnemySpawner: {
          var ptr = _entities->EnemySpawner(entityRef._index);
          if (ptr->_entity._ref._version != entityRef._version) return;
          _frameSignals.OnEnemySpawnerDestroy(ptr);
          _frameSignals.OnEntityDestroy(&ptr->_entity);
          EntityDestroy(&ptr->_entity);
          return;
        }
        case EntityTypes.SpecialLevelCollider: {
          var ptr = _entities->SpecialLevelCollider(entityRef._index);
          if (ptr->_entity._ref._version != entityRef._version) return;
          _frameSignals.OnSpecialLevelColliderDestroy(ptr);
          _frameSignals.OnEntityDestroy(&ptr->_entity);
          EntityDestroy(&ptr->_entity);
          return;
        }
        case EntityTypes.MovingPlatform: {
          var ptr = _entities->MovingPlatform(entityRef._index);
          if (ptr->_entity._ref._version != entityRef._version) return;
          _frameSignals.OnMovingPlatformDestroy(ptr);
          _frameSignals.OnEntityDestroy(&ptr->_entity);
          EntityDestroy(&ptr->_entity);
          return;
        }
        case EntityTypes.MovingPlatformCollider: {
          var ptr = _entities->MovingPlatformCollider(entityRef._index);
          if (ptr->_entity._ref._version != entityRef._version) return;
          _frameSignals.OnMovingPlatformColliderDestroy(ptr);
          _frameSignals.OnEntityDestroy(&ptr->_entity);
          EntityDestroy(&ptr->_entity);
          return;
        }
      }
    }

    public void SetCullable(Entity* entity, Boolean cullable) {
      if (entity == null) return;
      if (cullable) {
        entity->_flags &= ~EntityFlags.NotCullable;
      } else {
        entity->_flags |= EntityFlags.NotCullable;
        entity->_flags &= ~EntityFlags.Culled;
      }
    }

    /// <summary>
    /// Takes the first free slot; its components start cleared.
    /// </summary>
    public Player* CreatePlayer() {
      var ptr = _entities->Player(0);
      for (Int32 i = 0; i < Player.MAX_COUNT; ++i, ++ptr) {
        if (ptr->_entity._flags == 0) {
          var entity = ptr->_entity;
          *ptr = default(Player);
          ptr->_entity = entity;
          EntityCreate(&ptr->_entity);
          _frameSignals.OnPlayerCreated(ptr);
          _frameSignals.OnEntityCreated(&ptr->_entity);
          return ptr;
        }
      }
      throw new InvalidOperationException("No free Player slot (" + Player.MAX_COUNT + ")");
    }

    public void DestroyPlayer(Player* ptr) {
      if (ptr != null) QueueDestroy(&ptr->_entity);
    }

    /// <summary>
    /// Takes the first free slot; its components start cleared.
    /// </summary>
    public Bullet* CreateBullet() {
      var ptr = _entities->Bullet(0);
      for (Int32 i = 0; i < Bullet.MAX_COUNT; ++i, ++ptr) {
        if (ptr->_entity._flags == 0) {
          var entity = ptr->_entity;
          *ptr = default(Bullet);
          ptr->_entity = entity;
          EntityCreate(&ptr->_entity);
          _frameSignals.OnBulletCreated(ptr);
          _frameSignals.OnEntityCreated(&ptr->_entity);
          return ptr;
        }
      }
      throw new InvalidOperationException("No free Bullet slot (" + Bullet.MAX_COUNT + ")");
    }

    public void DestroyBullet(Bullet* ptr) {
      if (ptr != null) QueueDestroy(&ptr->_entity);
    }

    /// <summary>
    /// Takes the first free slot; its components start cleared.
    /// </summary>
    public Teleporter* CreateTeleporter() {
      var ptr = _entities->Teleporter(0);
      for (Int32 i = 0; i < Teleporter.MAX_COUNT; ++i, ++ptr) {
        if (ptr->_entity._flags == 0) {
          var entity = ptr->_entity;
          *ptr = default(Teleporter);
          ptr->_entity = entity;
          EntityCreate(&ptr->_entity);
          _frameSignals.OnTeleporterCreated(ptr);
          _frameSignals.OnEntityCreated(&ptr->_entity);
          return ptr;
        }
      }
      throw new InvalidOperationException("No free Teleporter slot (" + Teleporter.MAX_COUNT + ")");
    }

    public void DestroyTeleporter(Teleporter* ptr) {
      if (ptr != null) QueueDestroy(&ptr->_entity);
    }

    /// <summary>
    /// Takes the first free slot; its components start cleared.
    /// </summary>
    public AmmunitionCrate* CreateAmmunitionCrate() {
      var ptr = _entities->AmmunitionCrate(0);
      for (Int32 i = 0; i < AmmunitionCrate.MAX_COUNT; ++i, ++ptr) {
        if (ptr->_entity._flags == 0) {
          var entity = ptr->_entity;
          *ptr = default(AmmunitionCrate);
          ptr->_entity = entity;
          EntityCreate(&ptr->_entity);
          _frameSignals.OnAmmunitionCrateCreated(ptr);
          _frameSignals.OnEntityCreated(&ptr->_entity);
          return ptr;
        }
      }
      throw new InvalidOperationException("No free AmmunitionCrate slot (" + AmmunitionCrate.MAX_COUNT + ")");
    }

    public void DestroyAmmunitionCrate(AmmunitionCrate* ptr) {
      if (ptr != null) QueueDestroy(&ptr->_entity);
    }

    /// <summary>
    /// Takes the first free slot; its components start cleared.
    /// </summary>
    public DestructionPiece* CreateDestructionPiece() {
      var ptr = _entities->DestructionPiece(0);
      for (Int32 i = 0; i < DestructionPiece.MAX_COUNT; ++i, ++ptr) {
        if (ptr->_entity._flags == 0) {
          var entity = ptr->_entity;
          *ptr = default(DestructionPiece);
          ptr->_entity = entity;
          EntityCreate(&ptr->_entity);
          _frameSignals.OnDestructionPieceCreated(ptr);
          _frameSignals.OnEntityCreated(&ptr->_entity);
          return ptr;
        }
      }
      throw new InvalidOperationException("No free DestructionPiece slot (" + DestructionPiece.MAX_COUNT + ")");
    }

    public void DestroyDestructionPiece(DestructionPiece* ptr) {
      if (ptr != null) QueueDestroy(&ptr->_entity);
    }

    /// <summary>
    /// Takes the first free slot; its components start cleared.
    /// </summary>
    public PlayerHitboxPart* CreatePlayerHitboxPart() {
      var ptr = _entities->PlayerHitboxPart(0);
      for (Int32 i = 0; i < PlayerHitboxPart.MAX_COUNT; ++i, ++ptr) {
        if (ptr->_entity._flags == 0) {
          var entity = ptr->_entity;
          *ptr = default(PlayerHitboxPart);
          ptr->_entity = entity;
          EntityCreate(&ptr->_entity);
          _frameSignals.OnPlayerHitboxPartCreated(ptr);
          _frameSignals.OnEntityCreated(&ptr->_entity);
          return ptr;
        }
      }
      throw new InvalidOperationException("No free PlayerHitboxPart slot (" + PlayerHitboxPart.MAX_COUNT + ")");
    }

    public void DestroyPlayerHitboxPart(PlayerHitboxPart* ptr) {
      if (ptr != null) QueueDestroy(&ptr->_entity);
    }

    /// <summary>
    /// Takes the first free slot; its components start cleared.
    /// </summary>
    public BulletRipple* CreateBulletRipple() {
      var ptr = _entities->BulletRipple(0);
      for (Int32 i = 0; i < BulletRipple.MAX_COUNT; ++i, ++ptr) {
        if (ptr->_entity._flags == 0) {
          var entity = ptr->_entity;
          *ptr = default(BulletRipple);
          ptr->_entity = entity;
          EntityCreate(&ptr->_entity);
          _frameSignals.OnBulletRippleCreated(ptr);
          _frameSignals.OnEntityCreated(&ptr->_entity);
          return ptr;
        }
      }
      throw new InvalidOperationException("No free BulletRipple slot (" + BulletRipple.MAX_COUNT + ")");
    }

    public void DestroyBulletRipple(BulletRipple* ptr) {
      if (ptr != null) QueueDestroy(&ptr->_entity);
    }

    /// <summary>
    /// Takes the first free slot; its components start cleared.
    /// </summary>
    public SlowmotionSoundEffect* CreateSlowmotionSoundEffect() {
      var ptr = _entities->SlowmotionSoundEffect(0);
      for (Int32 i = 0; i < SlowmotionSoundEffect.MAX_COUNT; ++i, ++ptr) {
        if (ptr->_entity._flags == 0) {
          var entity = ptr->_entity;
          *ptr = default(SlowmotionSoundEffect);
          ptr->_entity = entity;
          EntityCreate(&ptr->_entity);
          _frameSignals.OnSlowmotionSoundEffectCreated(ptr);
          _frameSignals.OnEntityCreated(&ptr->_entity);
          return ptr;
        }
      }
      throw new InvalidOperationException("No free SlowmotionSoundEffect slot (" + SlowmotionSoundEffect.MAX_COUNT + ")");
    }

    public void DestroySlowmotionSoundEffect(SlowmotionSoundEffect* ptr) {
      if (ptr != null) QueueDestroy(&ptr->_entity);
    }

    /// <summary>
    /// Takes the first free slot; its components start cleared.
    /// </summary>
    public SlowmotionParticleEffect* CreateSlowmotionParticleEffect() {
      var ptr = _entities->SlowmotionParticleEffect(0);
      for (Int32 i = 0; i < SlowmotionParticleEffect.MAX_COUNT; ++i, ++ptr) {
        if (ptr->_entity._flags == 0) {
          var entity = ptr->_entity;
          *ptr = default(SlowmotionParticleEffect);
          ptr->_entity = entity;
          EntityCreate(&ptr->_entity);
          _frameSignals.OnSlowmotionParticleEffectCreated(ptr);
          _frameSignals.OnEntityCreated(&ptr->_entity);
          return ptr;
        }
      }
      throw new InvalidOperationException("No free SlowmotionParticleEffect slot (" + SlowmotionParticleEffect.MAX_COUNT + ")");
    }

    public void DestroySlowmotionParticleEffect(SlowmotionParticleEffect* ptr) {
      if (ptr != null) QueueDestroy(&ptr->_entity);
    }

    /// <summary>
    /// Takes the first free slot; its components start cleared.
    /// </summary>
    public Decoil* CreateDecoil() {
      var ptr = _entities->Decoil(0);
      for (Int32 i = 0; i < Decoil.MAX_COUNT; ++i, ++ptr) {
        if (ptr->_entity._flags == 0) {
          var entity = ptr->_entity;
          *ptr = default(Decoil);
          ptr->_entity = entity;
          EntityCreate(&ptr->_entity);
          _frameSignals.OnDecoilCreated(ptr);
          _frameSignals.OnEntityCreated(&ptr->_entity);
          return ptr;
        }
      }
      throw new InvalidOperationException("No free Decoil slot (" + Decoil.MAX_COUNT + ")");
    }

    public void DestroyDecoil(Decoil* ptr) {
      if (ptr != null) QueueDestroy(&ptr->_entity);
    }

    /// <summary>
    /// Takes the first free slot; its components start cleared.
    /// </summary>
    public Icicle* CreateIcicle() {
      var ptr = _entities->Icicle(0);
      for (Int32 i = 0; i < Icicle.MAX_COUNT; ++i, ++ptr) {
        if (ptr->_entity._flags == 0) {
          var entity = ptr->_entity;
          *ptr = default(Icicle);
          ptr->_entity = entity;
          EntityCreate(&ptr->_entity);
          _frameSignals.OnIcicleCreated(ptr);
          _frameSignals.OnEntityCreated(&ptr->_entity);
          return ptr;
        }
      }
      throw new InvalidOperationException("No free Icicle slot (" + Icicle.MAX_COUNT + ")");
    }

    public void DestroyIcicle(Icicle* ptr) {
      if (ptr != null) QueueDestroy(&ptr->_entity);
    }

    /// <summary>
    /// Takes the first free slot; its components start cleared.
    /// </summary>
    public Flyer* CreateFlyer() {
      var ptr = _entities->Flyer(0);
      for (Int32 i = 0; i < Flyer.MAX_COUNT; ++i, ++ptr) {
        if (ptr->_entity._flags == 0) {
          var entity = ptr->_entity;
          *ptr = default(Flyer);
          ptr->_entity = entity;
          EntityCreate(&ptr->_entity);
          _frameSignals.OnFlyerCreated(ptr);
          _frameSignals.OnEntityCreated(&ptr->_entity);
          return ptr;
        }
      }
      throw new InvalidOperationException("No free Flyer slot (" + Flyer.MAX_COUNT + ")");
    }

    public void DestroyFlyer(Flyer* ptr) {
      if (ptr != null) QueueDestroy(&ptr->_entity);
    }

    /// <summary>
    /// Takes the first free slot; its components start cleared.
    /// </summary>
    public Jumper* CreateJumper() {
      var ptr = _entities->Jumper(0);
      for (Int32 i = 0; i < Jumper.MAX_COUNT; ++i, ++ptr) {
        if (ptr->_entity._flags == 0) {
          var entity = ptr->_entity;
          *ptr = default(Jumper);
          ptr->_entity = entity;
          EntityCreate(&ptr->_entity);
          _frameSignals.OnJumperCreated(ptr);
          _frameSignals.OnEntityCreated(&ptr->_entity);
          return ptr;
        }
      }
      throw new InvalidOperationException("No free Jumper slot (" + Jumper.MAX_COUNT + ")");
    }

    public void DestroyJumper(Jumper* ptr) {
      if (ptr != null) QueueDestroy(&ptr->_entity);
    }

    /// <summary>
    /// Takes the first free slot; its components start cleared.
    /// </summary>
    public Bomb* CreateBomb() {
      var ptr = _entities->Bomb(0);
      for (Int32 i = 0; i < Bomb.MAX_COUNT; ++i, ++ptr) {
        if (ptr->_entity._flags == 0) {
          var entity = ptr->_entity;
          *ptr = default(Bomb);
          ptr->_entity = entity;
          EntityCreate(&ptr->_entity);
          _frameSignals.OnBombCreated(ptr);
          _frameSignals.OnEntityCreated(&ptr->_entity);
          return ptr;
        }
      }
      throw new InvalidOperationException("No free Bomb slot (" + Bomb.MAX_COUNT + ")");
    }

    public void DestroyBomb(Bomb* ptr) {
      if (ptr != null) QueueDestroy(&ptr->_entity);
    }

    /// <summary>
    /// Takes the first free slot; its components start cleared.
    /// </summary>
    public Walker* CreateWalker() {
      var ptr = _entities->Walker(0);
      for (Int32 i = 0; i < Walker.MAX_COUNT; ++i, ++ptr) {
        if (ptr->_entity._flags == 0) {
          var entity = ptr->_entity;
          *ptr = default(Walker);
          ptr->_entity = entity;
          EntityCreate(&ptr->_entity);
          _frameSignals.OnWalkerCreated(ptr);
          _frameSignals.OnEntityCreated(&ptr->_entity);
          return ptr;
        }
      }
      throw new InvalidOperationException("No free Walker slot (" + Walker.MAX_COUNT + ")");
    }

    public void DestroyWalker(Walker* ptr) {
      if (ptr != null) QueueDestroy(&ptr->_entity);
    }

    /// <summary>
    /// Takes the first free slot; its components start cleared.
    /// </summary>
    public EnemySpawner* CreateEnemySpawner() {
      var ptr = _entities->EnemySpawner(0);
      for (Int32 i = 0; i < EnemySpawner.MAX_COUNT; ++i, ++ptr) {
        if (ptr->_entity._flags == 0) {
          var entity = ptr->_entity;
          *ptr = default(EnemySpawner);
          ptr->_entity = entity;
          EntityCreate(&ptr->_entity);
          _frameSignals.OnEnemySpawnerCreated(ptr);
          _frameSignals.OnEntityCreated(&ptr->_entity);
          return ptr;
        }
      }
      throw new InvalidOperationException("No free EnemySpawner slot (" + EnemySpawner.MAX_COUNT + ")");
    }

    public void DestroyEnemySpawner(EnemySpawner* ptr) {
      if (ptr != null) QueueDestroy(&ptr->_entity);
    }

    /// <summary>
    /// Takes the first free slot; its components start cleared.
    /// </summary>
    public SpecialLevelCollider* CreateSpecialLevelCollider() {
      var ptr = _entities->SpecialLevelCollider(0);
      for (Int32 i = 0; i < SpecialLevelCollider.MAX_COUNT; ++i, ++ptr) {
        if (ptr->_entity._flags == 0) {
          var entity = ptr->_entity;
          *ptr = default(SpecialLevelCollider);
          ptr->_entity = entity;
          EntityCreate(&ptr->_entity);
          _frameSignals.OnSpecialLevelColliderCreated(ptr);
          _frameSignals.OnEntityCreated(&ptr->_entity);
          return ptr;
        }
      }
      throw new InvalidOperationException("No free SpecialLevelCollider slot (" + SpecialLevelCollider.MAX_COUNT + ")");
    }

    public void DestroySpecialLevelCollider(SpecialLevelCollider* ptr) {
      if (ptr != null) QueueDestroy(&ptr->_entity);
    }

    /// <summary>
    /// Takes the first free slot; its components start cleared.
    /// </summary>
    public MovingPlatform* CreateMovingPlatform() {
      var ptr = _entities->MovingPlatform(0);
      for (Int32 i = 0; i < MovingPlatform.MAX_COUNT; ++i, ++ptr) {
        if (ptr->_entity._flags == 0) {
          var entity = ptr->_entity;
          *ptr = default(MovingPlatform);
          ptr->_entity = entity;
          EntityCreate(&ptr->_entity);
          _frameSignals.OnMovingPlatformCreated(ptr);
          _frameSignals.OnEntityCreated(&ptr->_entity);
          return ptr;
        }
      }
      throw new InvalidOperationException("No free MovingPlatform slot (" + MovingPlatform.MAX_COUNT + ")");
    }

    public void DestroyMovingPlatform(MovingPlatform* ptr) {
      if (ptr != null) QueueDestroy(&ptr->_entity);
    }

    /// <summary>
    /// Takes the first free slot; its components start cleared.
    /// </summary>
    public MovingPlatformCollider* CreateMovingPlatformCollider() {
      var ptr = _entities->MovingPlatformCollider(0);
      for (Int32 i = 0; i < MovingPlatformCollider.MAX_COUNT; ++i, ++ptr) {
        if (ptr->_entity._flags == 0) {
          var entity = ptr->_entity;
          *ptr = default(MovingPlatformCollider);
          ptr->_entity = entity;
          EntityCreate(&ptr->_entity);
          _frameSignals.OnMovingPlatformColliderCreated(ptr);
          _frameSignals.OnEntityCreated(&ptr->_entity);
          return ptr;
        }
      }
      throw new InvalidOperationException("No free MovingPlatformCollider slot (" + MovingPlatformCollider.MAX_COUNT + ")");
    }

    public void DestroyMovingPlatformCollider(MovingPlatformCollider* ptr) {
      if (ptr != null) QueueDestroy(&ptr->_entity);
    }

    public Buffer<BulletDestroyTriggerFilter> GetAllBulletDestroyTriggers(Boolean excludeCulled = false) {
      var buffer = Buffer<BulletDestroyTriggerFilter>.Alloc(9);
      var flags = EntityFlags.Active | EntityFlags.DestroyPending | (excludeCulled ? EntityFlags.Culled : 0);
      {
        var ptr = _entities->EnemySpawner(0);
        for (Int32 i = 0; i < EnemySpawner.MAX_COUNT; ++i, ++ptr) {
          if ((ptr->_entity._flags & flags) == EntityFlags.Active) {
            buffer.Add(new BulletDestroyTriggerFilter { Entity = &ptr->_entity, BulletDestroyTrigger = &ptr->BulletDestroyTrigger });
          }
        }
      }
      return buffer;
    }

    public Buffer<CameraTargetFilter> GetAllCameraTargets(Boolean excludeCulled = false) {
      var buffer = Buffer<CameraTargetFilter>.Alloc(14);
      var flags = EntityFlags.Active | EntityFlags.DestroyPending | (excludeCulled ? EntityFlags.Culled : 0);
      {
        var ptr = _entities->Player(0);
        for (Int32 i = 0; i < Player.MAX_COUNT; ++i, ++ptr) {
          if ((ptr->_entity._flags & flags) == EntityFlags.Active) {
            buffer.Add(new CameraTargetFilter { Entity = &ptr->_entity, CameraTarget = &ptr->CameraTarget });
          }
        }
      }
      {
        var ptr = _entities->EnemySpawner(0);
        for (Int32 i = 0; i < EnemySpawner.MAX_COUNT; ++i, ++ptr) {
          if ((ptr->_entity._flags & flags) == EntityFlags.Active) {
            buffer.Add(new CameraTargetFilter { Entity = &ptr->_entity, CameraTarget = &ptr->CameraTarget });
          }
        }
      }
      return buffer;
    }

    public Buffer<DangerTriggerFilter> GetAllDangerTriggers(Boolean excludeCulled = false) {
      var buffer = Buffer<DangerTriggerFilter>.Alloc(136);
      var flags = EntityFlags.Active | EntityFlags.DestroyPending | (excludeCulled ? EntityFlags.Culled : 0);
      {
        var ptr = _entities->Bullet(0);
        for (Int32 i = 0; i < Bullet.MAX_COUNT; ++i, ++ptr) {
          if ((ptr->_entity._flags & flags) == EntityFlags.Active) {
            buffer.Add(new DangerTriggerFilter { Entity = &ptr->_entity, DangerTrigger = &ptr->DangerTrigger });
          }
        }
      }
      {
        var ptr = _entities->Icicle(0);
        for (Int32 i = 0; i < Icicle.MAX_COUNT; ++i, ++ptr) {
          if ((ptr->_entity._flags & flags) == EntityFlags.Active) {
            buffer.Add(new DangerTriggerFilter { Entity = &ptr->_entity, DangerTrigger = &ptr->DangerTrigger });
          }
        }
      }
      {
        var ptr = _entities->Flyer(0);
        for (Int32 i = 0; i < Flyer.MAX_COUNT; ++i, ++ptr) {
          if ((ptr->_entity._flags & flags) == EntityFlags.Active) {
            buffer.Add(new DangerTriggerFilter { Entity = &ptr->_entity, DangerTrigger = &ptr->DangerTrigger });
          }
        }
      }
      {
        var ptr = _entities->Jumper(0);
        for (Int32 i = 0; i < Jumper.MAX_COUNT; ++i, ++ptr) {
          if ((ptr->_entity._flags & flags) == EntityFlags.Active) {
            buffer.Add(new DangerTriggerFilter { Entity = &ptr->_entity, DangerTrigger = &ptr->DangerTrigger });
          }
        }
      }
      {
        var ptr = _entities->Bomb(0);
        for (Int32 i = 0; i < Bomb.MAX_COUNT; ++i, ++ptr) {
          if ((ptr->_entity._flags & flags) == EntityFlags.Active) {
            buffer.Add(new DangerTriggerFilter { Entity = &ptr->_entity, DangerTrigger = &ptr->DangerTrigger });
          }
        }
      }
      {
        var ptr = _entities->Walker(0);
        for (Int32 i = 0; i < Walker.MAX_COUNT; ++i, ++ptr) {
          if ((ptr->_entity._flags & flags) == EntityFlags.Active) {
            buffer.Add(new DangerTriggerFilter { Entity = &ptr->_entity, DangerTrigger = &ptr->DangerTrigger });
          }
        }
      }
      {
        var ptr = _entities->EnemySpawner(0);
        for (Int32 i = 0; i < EnemySpawner.MAX_COUNT; ++i, ++ptr) {
          if ((ptr->_entity._flags & flags) == EntityFlags.Active) {
            buffer.Add(new DangerTriggerFilter { Entity = &ptr->_entity, DangerTrigger = &ptr->DangerTrigger });
          }
        }
      }
      return buffer;
    }

    public Buffer<DeathTriggerFilter> GetAllDeathTriggers(Boolean excludeCulled = false) {
      var buffer = Buffer<DeathTriggerFilter>.Alloc(86);
      var flags = EntityFlags.Active | EntityFlags.DestroyPending | (excludeCulled ? EntityFlags.Culled : 0);
      {
        var ptr = _entities->Icicle(0);
        for (Int32 i = 0; i < Icicle.MAX_COUNT; ++i, ++ptr) {
          if ((ptr->_entity._flags & flags) == EntityFlags.Active) {
            buffer.Add(new DeathTriggerFilter { Entity = &ptr->_entity, DeathTrigger = &ptr->DeathTrigger });
          }
        }
      }
      {
        var ptr = _entities->Flyer(0);
        for (Int32 i = 0; i < Flyer.MAX_COUNT; ++i, ++ptr) {
          if ((ptr->_entity._flags & flags) == EntityFlags.Active) {
            buffer.Add(new DeathTriggerFilter { Entity = &ptr->_entity, DeathTrigger = &ptr->DeathTrigger });
          }
        }
      }
      {
        var ptr = _entities->Jumper(0);
        for (Int32 i = 0; i < Jumper.MAX_COUNT; ++i, ++ptr) {
          if ((ptr->_entity._flags & flags) == EntityFlags.Active) {
            buffer.Add(new DeathTriggerFilter { Entity = &ptr->_entity, DeathTrigger = &ptr->DeathTrigger });
          }
        }
      }
      {
        var ptr = _entities->Bomb(0);
        for (Int32 i = 0; i < Bomb.MAX_COUNT; ++i, ++ptr) {
          if ((ptr->_entity._flags & flags) == EntityFlags.Active) {
            buffer.Add(new DeathTriggerFilter { Entity = &ptr->_entity, DeathTrigger = &ptr->DeathTrigger });
          }
        }
      }
      {
        var ptr = _entities->Walker(0);
        for (Int32 i = 0; i < Walker.MAX_COUNT; ++i, ++ptr) {
          if ((ptr->_entity._flags & flags) == EntityFlags.Active) {
            buffer.Add(new DeathTriggerFilter { Entity = &ptr->_entity, DeathTrigger = &ptr->DeathTrigger });
          }
        }
      }
      {
        var ptr = _entities->EnemySpawner(0);
        for (Int32 i = 0; i < EnemySpawner.MAX_COUNT; ++i, ++ptr) {
          if ((ptr->_entity._flags & flags) == EntityFlags.Active) {
            buffer.Add(new DeathTriggerFilter { Entity = &ptr->_entity, DeathTrigger = &ptr->DeathTrigger });
          }
        }
      }
      return buffer;
    }

    public Buffer<EnemyFilter> GetAllEnemies(Boolean excludeCulled = false) {
      var buffer = Buffer<EnemyFilter>.Alloc(50);
      var flags = EntityFlags.Active | EntityFlags.DestroyPending | (excludeCulled ? EntityFlags.Culled : 0);
      {
        var ptr = _entities->Flyer(0);
        for (Int32 i = 0; i < Flyer.MAX_COUNT; ++i, ++ptr) {
          if ((ptr->_entity._flags & flags) == EntityFlags.Active) {
            buffer.Add(new EnemyFilter { Entity = &ptr->_entity, Enemy = &ptr->Enemy });
          }
        }
      }
      {
        var ptr = _entities->Jumper(0);
        for (Int32 i = 0; i < Jumper.MAX_COUNT; ++i, ++ptr) {
          if ((ptr->_entity._flags & flags) == EntityFlags.Active) {
            buffer.Add(new EnemyFilter { Entity = &ptr->_entity, Enemy = &ptr->Enemy });
          }
        }
      }
      {
        var ptr = _entities->Bomb(0);
        for (Int32 i = 0; i < Bomb.MAX_COUNT; ++i, ++ptr) {
          if ((ptr->_entity._flags & flags) == EntityFlags.Active) {
            buffer.Add(new EnemyFilter { Entity = &ptr->_entity, Enemy = &ptr->Enemy });
          }
        }
      }
      {
        var ptr = _entities->Walker(0);
        for (Int32 i = 0; i < Walker.MAX_COUNT; ++i, ++ptr) {
          if ((ptr->_entity._flags & flags) == EntityFlags.Active) {
            buffer.Add(new EnemyFilter { Entity = &ptr->_entity, Enemy = &ptr->Enemy });
          }
        }
      }
      return buffer;
    }

    public Buffer<LocalTimeFilter> GetAllLocalTimes(Boolean excludeCulled = false) {
      var buffer = Buffer<LocalTimeFilter>.Alloc(402);
      var flags = EntityFlags.Active | EntityFlags.DestroyPending | (excludeCulled ? EntityFlags.Culled : 0);
      {
        var ptr = _entities->Player(0);
        for (Int32 i = 0; i < Player.MAX_COUNT; ++i, ++ptr) {
          if ((ptr->_entity._flags & flags) == EntityFlags.Active) {
            buffer.Add(new LocalTimeFilter { Entity = &ptr->_entity, LocalTime = &ptr->LocalTime });
          }
        }
      }
      {
        var ptr = _entities->Bullet(0);
        for (Int32 i = 0; i < Bullet.MAX_COUNT; ++i, ++ptr) {
          if ((ptr->_entity._flags & flags) == EntityFlags.Active) {
            buffer.Add(new LocalTimeFilter { Entity = &ptr->_entity, LocalTime = &ptr->LocalTime });
          }
        }
      }
      {
        var ptr = _entities->DestructionPiece(0);
        for (Int32 i = 0; i < DestructionPiece.MAX_COUNT; ++i, ++ptr) {
          if ((ptr->_entity._flags & flags) == EntityFlags.Active) {
            buffer.Add(new LocalTimeFilter { Entity = &ptr->_entity, LocalTime = &ptr->LocalTime });
          }
        }
      }
      {
        var ptr = _entities->SlowmotionSoundEffect(0);
        for (Int32 i = 0; i < SlowmotionSoundEffect.MAX_COUNT; ++i, ++ptr) {
          if ((ptr->_entity._flags & flags) == EntityFlags.Active) {
            buffer.Add(new LocalTimeFilter { Entity = &ptr->_entity, LocalTime = &ptr->LocalTime });
          }
        }
      }
      {
        var ptr = _entities->SlowmotionParticleEffect(0);
        for (Int32 i = 0; i < SlowmotionParticleEffect.MAX_COUNT; ++i, ++ptr) {
          if ((ptr->_entity._flags & flags) == EntityFlags.Active) {
            buffer.Add(new LocalTimeFilter { Entity = &ptr->_entity, LocalTime = &ptr->LocalTime });
          }
        }
      }
      {
        var ptr = _entities->Decoil(0);
        for (Int32 i = 0; i < Decoil.MAX_COUNT; ++i, ++ptr) {
          if ((ptr->_entity._flags & flags) == EntityFlags.Active) {
            buffer.Add(new LocalTimeFilter { Entity = &ptr->_entity, LocalTime = &ptr->LocalTime });
          }
        }
      }
      {
        var ptr = _entities->Icicle(0);
        for (Int32 i = 0; i < Icicle.MAX_COUNT; ++i, ++ptr) {
          if ((ptr->_entity._flags & flags) == EntityFlags.Active) {
            buffer.Add(new LocalTimeFilter { Entity = &ptr->_entity, LocalTime = &ptr->LocalTime });
          }
        }
      }
      {
        var ptr = _entities->Flyer(0);
        for (Int32 i = 0; i < Flyer.MAX_COUNT; ++i, ++ptr) {
          if ((ptr->_entity._flags & flags) == EntityFlags.Active) {
            buffer.Add(new LocalTimeFilter { Entity = &ptr->_entity, LocalTime = &ptr->LocalTime });
          }
        }
      }
      {
        var ptr = _entities->Jumper(0);
        for (Int32 i = 0; i < Jumper.MAX_COUNT; ++i, ++ptr) {
          if ((ptr->_entity._flags & flags) == EntityFlags.Active) {
            buffer.Add(new LocalTimeFilter { Entity = &ptr->_entity, LocalTime = &ptr->LocalTime });
          }
        }
      }
      {
        var ptr = _entities->Bomb(0);
        for (Int32 i = 0; i < Bomb.MAX_COUNT; ++i, ++ptr) {
          if ((ptr->_entity._flags & flags) == EntityFlags.Active) {
            buffer.Add(new LocalTimeFilter { Entity = &ptr->_entity, LocalTime = &ptr->LocalTime });
          }
        }
      }
      {
        var ptr = _entities->Walker(0);
        for (Int32 i = 0; i < Walker.MAX_COUNT; ++i, ++ptr) {
          if ((ptr->_entity._flags & flags) == EntityFlags.Active) {
            buffer.Add(new LocalTimeFilter { Entity = &ptr->_entity, LocalTime = &ptr->LocalTime });
          }
        }
      }
      {
        var ptr = _entities->EnemySpawner(0);
        for (Int32 i = 0; i < EnemySpawner.MAX_COUNT; ++i, ++ptr) {
          if ((ptr->_entity._flags & flags) == EntityFlags.Active) {
            buffer.Add(new LocalTimeFilter { Entity = &ptr->_entity, LocalTime = &ptr->LocalTime });
          }
        }
      }
      return buffer;
    }

    public Buffer<SlowmotionCircleFilter> GetAllSlowmotionCircles(Boolean excludeCulled = false) {
      var buffer = Buffer<SlowmotionCircleFilter>.Alloc(5);
      var flags = EntityFlags.Active | EntityFlags.DestroyPending | (excludeCulled ? EntityFlags.Culled : 0);
      {
        var ptr = _entities->Player(0);
        for (Int32 i = 0; i < Player.MAX_COUNT; ++i, ++ptr) {
          if ((ptr->_entity._flags & flags) == EntityFlags.Active) {
            buffer.Add(new SlowmotionCircleFilter { Entity = &ptr->_entity, SlowmotionCircle = &ptr->SlowmotionCircle });
          }
        }
      }
      return buffer;
    }

    public Buffer<DynamicBodyFilter> GetAllDynamicBodies(Boolean excludeCulled = false) {
      var buffer = Buffer<DynamicBodyFilter>.Alloc(66);
      var flags = EntityFlags.Active | EntityFlags.DestroyPending | (excludeCulled ? EntityFlags.Culled : 0);
      {
        var ptr = _entities->Player(0);
        for (Int32 i = 0; i < Player.MAX_COUNT; ++i, ++ptr) {
          if ((ptr->_entity._flags & flags) == EntityFlags.Active) {
            buffer.Add(new DynamicBodyFilter { Entity = &ptr->_entity, DynamicBody = &ptr->DynamicBody });
          }
        }
      }
      {
        var ptr = _entities->Icicle(0);
        for (Int32 i = 0; i < Icicle.MAX_COUNT; ++i, ++ptr) {
          if ((ptr->_entity._flags & flags) == EntityFlags.Active) {
            buffer.Add(new DynamicBodyFilter { Entity = &ptr->_entity, DynamicBody = &ptr->DynamicBody });
          }
        }
      }
      {
        var ptr = _entities->Bomb(0);
        for (Int32 i = 0; i < Bomb.MAX_COUNT; ++i, ++ptr) {
          if ((ptr->_entity._flags & flags) == EntityFlags.Active) {
            buffer.Add(new DynamicBodyFilter { Entity = &ptr->_entity, DynamicBody = &ptr->DynamicBody });
          }
        }
      }
      {
        var ptr = _entities->SpecialLevelCollider(0);
        for (Int32 i = 0; i < SpecialLevelCollider.MAX_COUNT; ++i, ++ptr) {
          if ((ptr->_entity._flags & flags) == EntityFlags.Active) {
            buffer.Add(new DynamicBodyFilter { Entity = &ptr->_entity, DynamicBody = &ptr->DynamicBody });
          }
        }
      }
      {
        var ptr = _entities->MovingPlatformCollider(0);
        for (Int32 i = 0; i < MovingPlatformCollider.MAX_COUNT; ++i, ++ptr) {
          if ((ptr->_entity._flags & flags) == EntityFlags.Active) {
            buffer.Add(new DynamicBodyFilter { Entity = &ptr->_entity, DynamicBody = &ptr->DynamicBody });
          }
        }
      }
      return buffer;
    }

    public partial class FrameSignals {
      public void OnPlayerCreated(Player* entity) {
        var array = _f._ISignalOnPlayerCreatedSystems;
        for (Int32 i = 0; i < array.Length; ++i) {
          var system = array[i];
          if (_f.SystemIsEnabled(system.RuntimeIndex)) {
            system.OnPlayerCreated(_f, entity);
          }
        }
      }

      public void OnPlayerDestroy(Player* entity) {
        var array = _f._ISignalOnPlayerDestroySystems;
        for (Int32 i = 0; i < array.Length; ++i) {
          var system = array[i];
          if (_f.SystemIsEnabled(system.RuntimeIndex)) {
            system.OnPlayerDestroy(_f, entity);
          }
        }
      }

      public void OnBulletCreated(Bullet* entity) {
        var array = _f._ISignalOnBulletCreatedSystems;
        for (Int32 i = 0; i < array.Length; ++i) {
          var system = array[i];
          if (_f.SystemIsEnabled(system.RuntimeIndex)) {
            system.OnBulletCreated(_f, entity);
          }
        }
      }

      public void OnBulletDestroy(Bullet* entity) {
        var array = _f._ISignalOnBulletDestroySystems;
        for (Int32 i = 0; i < array.Length; ++i) {
          var system = array[i];
          if (_f.SystemIsEnabled(system.RuntimeIndex)) {
            system.OnBulletDestroy(_f, entity);
          }
        }
      }

      public void OnTeleporterCreated(Teleporter* entity) {
        var array = _f._ISignalOnTeleporterCreatedSystems;
        for (Int32 i = 0; i < array.Length; ++i) {
          var system = array[i];
          if (_f.SystemIsEnabled(system.RuntimeIndex)) {
            system.OnTeleporterCreated(_f, entity);
          }
        }
      }

      public void OnTeleporterDestroy(Teleporter* entity) {
        var array = _f._ISignalOnTeleporterDestroySystems;
        for (Int32 i = 0; i < array.Length; ++i) {
          var system = array[i];
          if (_f.SystemIsEnabled(system.RuntimeIndex)) {
            system.OnTeleporterDestroy(_f, entity);
          }
        }
      }

      public void OnAmmunitionCrateCreated(AmmunitionCrate* entity) {
        var array = _f._ISignalOnAmmunitionCrateCreatedSystems;
        for (Int32 i = 0; i < array.Length; ++i) {
          var system = array[i];
          if (_f.SystemIsEnabled(system.RuntimeIndex)) {
            system.OnAmmunitionCrateCreated(_f, entity);
          }
        }
      }

      public void OnAmmunitionCrateDestroy(AmmunitionCrate* entity) {
        var array = _f._ISignalOnAmmunitionCrateDestroySystems;
        for (Int32 i = 0; i < array.Length; ++i) {
          var system = array[i];
          if (_f.SystemIsEnabled(system.RuntimeIndex)) {
            system.OnAmmunitionCrateDestroy(_f, entity);
          }
        }
      }

      public void OnDestructionPieceCreated(DestructionPiece* entity) {
        var array = _f._ISignalOnDestructionPieceCreatedSystems;
        for (Int32 i = 0; i < array.Length; ++i) {
          var system = array[i];
          if (_f.SystemIsEnabled(system.RuntimeIndex)) {
            system.OnDestructionPieceCreated(_f, entity);
          }
        }
      }

      public void OnDestructionPieceDestroy(DestructionPiece* entity) {
        var array = _f._ISignalOnDestructionPieceDestroySystems;
        for (Int32 i = 0; i < array.Length; ++i) {
          var system = array[i];
          if (_f.SystemIsEnabled(system.RuntimeIndex)) {
            system.OnDestructionPieceDestroy(_f, entity);
          }
        }
      }

      public void OnPlayerHitboxPartCreated(PlayerHitboxPart* entity) {
        var array = _f._ISignalOnPlayerHitboxPartCreatedSystems;
        for (Int32 i = 0; i < array.Length; ++i) {
          var system = array[i];
          if (_f.SystemIsEnabled(system.RuntimeIndex)) {
            system.OnPlayerHitboxPartCreated(_f, entity);
          }
        }
      }

      public void OnPlayerHitboxPartDestroy(PlayerHitboxPart* entity) {
        var array = _f._ISignalOnPlayerHitboxPartDestroySystems;
        for (Int32 i = 0; i < array.Length; ++i) {
          var system = array[i];
          if (_f.SystemIsEnabled(system.RuntimeIndex)) {
            system.OnPlayerHitboxPartDestroy(_f, entity);
          }
        }
      }

      public void OnBulletRippleCreated(BulletRipple* entity) {
        var array = _f._ISignalOnBulletRippleCreatedSystems;
        for (Int32 i = 0; i < array.Length; ++i) {
          var system = array[i];
          if (_f.SystemIsEnabled(system.RuntimeIndex)) {
            system.OnBulletRippleCreated(_f, entity);
          }
        }
      }

      public void OnBulletRippleDestroy(BulletRipple* entity) {
        var array = _f._ISignalOnBulletRippleDestroySystems;
        for (Int32 i = 0; i < array.Length; ++i) {
          var system = array[i];
          if (_f.SystemIsEnabled(system.RuntimeIndex)) {
            system.OnBulletRippleDestroy(_f, entity);
          }
        }
      }

      public void OnSlowmotionSoundEffectCreated(SlowmotionSoundEffect* entity) {
        var array = _f._ISignalOnSlowmotionSoundEffectCreatedSystems;
        for (Int32 i = 0; i < array.Length; ++i) {
          var system = array[i];
          if (_f.SystemIsEnabled(system.RuntimeIndex)) {
            system.OnSlowmotionSoundEffectCreated(_f, entity);
          }
        }
      }

      public void OnSlowmotionSoundEffectDestroy(SlowmotionSoundEffect* entity) {
        var array = _f._ISignalOnSlowmotionSoundEffectDestroySystems;
        for (Int32 i = 0; i < array.Length; ++i) {
          var system = array[i];
          if (_f.SystemIsEnabled(system.RuntimeIndex)) {
            system.OnSlowmotionSoundEffectDestroy(_f, entity);
          }
        }
      }

      public void OnSlowmotionParticleEffectCreated(SlowmotionParticleEffect* entity) {
        var array = _f._ISignalOnSlowmotionParticleEffectCreatedSystems;
        for (Int32 i = 0; i < array.Length; ++i) {
          var system = array[i];
          if (_f.SystemIsEnabled(system.RuntimeIndex)) {
            system.OnSlowmotionParticleEffectCreated(_f, entity);
          }
        }
      }

      public void OnSlowmotionParticleEffectDestroy(SlowmotionParticleEffect* entity) {
        var array = _f._ISignalOnSlowmotionParticleEffectDestroySystems;
        for (Int32 i = 0; i < array.Length; ++i) {
          var system = array[i];
          if (_f.SystemIsEnabled(system.RuntimeIndex)) {
            system.OnSlowmotionParticleEffectDestroy(_f, entity);
          }
        }
      }

      public void OnDecoilCreated(Decoil* entity) {
        var array = _f._ISignalOnDecoilCreatedSystems;
        for (Int32 i = 0; i < array.Length; ++i) {
          var system = array[i];
          if (_f.SystemIsEnabled(system.RuntimeIndex)) {
            system.OnDecoilCreated(_f, entity);
          }
        }
      }

      public void OnDecoilDestroy(Decoil* entity) {
        var array = _f._ISignalOnDecoilDestroySystems;
        for (Int32 i = 0; i < array.Length; ++i) {
          var system = array[i];
          if (_f.SystemIsEnabled(system.RuntimeIndex)) {
            system.OnDecoilDestroy(_f, entity);
          }
        }
      }

      public void OnIcicleCreated(Icicle* entity) {
        var array = _f._ISignalOnIcicleCreatedSystems;
        for (Int32 i = 0; i < array.Length; ++i) {
          var system = array[i];
          if (_f.SystemIsEnabled(system.RuntimeIndex)) {
            system.OnIcicleCreated(_f, entity);
          }
        }
      }

      public void OnIcicleDestroy(Icicle* entity) {
        var array = _f._ISignalOnIcicleDestroySystems;
        for (Int32 i = 0; i < array.Length; ++i) {
          var system = array[i];
          if (_f.SystemIsEnabled(system.RuntimeIndex)) {
            system.OnIcicleDestroy(_f, entity);
          }
        }
      }

      public void OnFlyerCreated(Flyer* entity) {
        var array = _f._ISignalOnFlyerCreatedSystems;
        for (Int32 i = 0; i < array.Length; ++i) {
          var system = array[i];
          if (_f.SystemIsEnabled(system.RuntimeIndex)) {
            system.OnFlyerCreated(_f, entity);
          }
        }
      }

      public void OnFlyerDestroy(Flyer* entity) {
        var array = _f._ISignalOnFlyerDestroySystems;
        for (Int32 i = 0; i < array.Length; ++i) {
          var system = array[i];
          if (_f.SystemIsEnabled(system.RuntimeIndex)) {
            system.OnFlyerDestroy(_f, entity);
          }
        }
      }

      public void OnJumperCreated(Jumper* entity) {
        var array = _f._ISignalOnJumperCreatedSystems;
        for (Int32 i = 0; i < array.Length; ++i) {
          var system = array[i];
          if (_f.SystemIsEnabled(system.RuntimeIndex)) {
            system.OnJumperCreated(_f, entity);
          }
        }
      }

      public void OnJumperDestroy(Jumper* entity) {
        var array = _f._ISignalOnJumperDestroySystems;
        for (Int32 i = 0; i < array.Length; ++i) {
          var system = array[i];
          if (_f.SystemIsEnabled(system.RuntimeIndex)) {
            system.OnJumperDestroy(_f, entity);
          }
        }
      }

      public void OnBombCreated(Bomb* entity) {
        var array = _f._ISignalOnBombCreatedSystems;
        for (Int32 i = 0; i < array.Length; ++i) {
          var system = array[i];
          if (_f.SystemIsEnabled(system.RuntimeIndex)) {
            system.OnBombCreated(_f, entity);
          }
        }
      }

      public void OnBombDestroy(Bomb* entity) {
        var array = _f._ISignalOnBombDestroySystems;
        for (Int32 i = 0; i < array.Length; ++i) {
          var system = array[i];
          if (_f.SystemIsEnabled(system.RuntimeIndex)) {
            system.OnBombDestroy(_f, entity);
          }
        }
      }

      public void OnWalkerCreated(Walker* entity) {
        var array = _f._ISignalOnWalkerCreatedSystems;
        for (Int32 i = 0; i < array.Length; ++i) {
          var system = array[i];
          if (_f.SystemIsEnabled(system.RuntimeIndex)) {
            system.OnWalkerCreated(_f, entity);
          }
        }
      }

      public void OnWalkerDestroy(Walker* entity) {
        var array = _f._ISignalOnWalkerDestroySystems;
        for (Int32 i = 0; i < array.Length; ++i) {
          var system = array[i];
          if (_f.SystemIsEnabled(system.RuntimeIndex)) {
            system.OnWalkerDestroy(_f, entity);
          }
        }
      }

      public void OnEnemySpawnerCreated(EnemySpawner* entity) {
        var array = _f._ISignalOnEnemySpawnerCreatedSystems;
        for (Int32 i = 0; i < array.Length; ++i) {
          var system = array[i];
          if (_f.SystemIsEnabled(system.RuntimeIndex)) {
            system.OnEnemySpawnerCreated(_f, entity);
          }
        }
      }

      public void OnEnemySpawnerDestroy(EnemySpawner* entity) {
        var array = _f._ISignalOnEnemySpawnerDestroySystems;
        for (Int32 i = 0; i < array.Length; ++i) {
          var system = array[i];
          if (_f.SystemIsEnabled(system.RuntimeIndex)) {
            system.OnEnemySpawnerDestroy(_f, entity);
          }
        }
      }

      public void OnSpecialLevelColliderCreated(SpecialLevelCollider* entity) {
        var array = _f._ISignalOnSpecialLevelColliderCreatedSystems;
        for (Int32 i = 0; i < array.Length; ++i) {
          var system = array[i];
          if (_f.SystemIsEnabled(system.RuntimeIndex)) {
            system.OnSpecialLevelColliderCreated(_f, entity);
          }
        }
      }

      public void OnSpecialLevelColliderDestroy(SpecialLevelCollider* entity) {
        var array = _f._ISignalOnSpecialLevelColliderDestroySystems;
        for (Int32 i = 0; i < array.Length; ++i) {
          var system = array[i];
          if (_f.SystemIsEnabled(system.RuntimeIndex)) {
            system.OnSpecialLevelColliderDestroy(_f, entity);
          }
        }
      }

      public void OnMovingPlatformCreated(MovingPlatform* entity) {
        var array = _f._ISignalOnMovingPlatformCreatedSystems;
        for (Int32 i = 0; i < array.Length; ++i) {
          var system = array[i];
          if (_f.SystemIsEnabled(system.RuntimeIndex)) {
            system.OnMovingPlatformCreated(_f, entity);
          }
        }
      }

      public void OnMovingPlatformDestroy(MovingPlatform* entity) {
        var array = _f._ISignalOnMovingPlatformDestroySystems;
        for (Int32 i = 0; i < array.Length; ++i) {
          var system = array[i];
          if (_f.SystemIsEnabled(system.RuntimeIndex)) {
            system.OnMovingPlatformDestroy(_f, entity);
          }
        }
      }

      public void OnMovingPlatformColliderCreated(MovingPlatformCollider* entity) {
        var array = _f._ISignalOnMovingPlatformColliderCreatedSystems;
        for (Int32 i = 0; i < array.Length; ++i) {
          var system = array[i];
          if (_f.SystemIsEnabled(system.RuntimeIndex)) {
            system.OnMovingPlatformColliderCreated(_f, entity);
          }
        }
      }

      public void OnMovingPlatformColliderDestroy(MovingPlatformCollider* entity) {
        var array = _f._ISignalOnMovingPlatformColliderDestroySystems;
        for (Int32 i = 0; i < array.Length; ++i) {
          var system = array[i];
          if (_f.SystemIsEnabled(system.RuntimeIndex)) {
            system.OnMovingPlatformColliderDestroy(_f, entity);
          }
        }
      }

      public void OnEntityCreated(Entity* entity) {
        var array = _f._ISignalOnEntityCreateSystems;
        for (Int32 i = 0; i < array.Length; ++i) {
          var system = array[i];
          if (_f.SystemIsEnabled(system.RuntimeIndex)) {
            system.OnEntityCreated(_f, entity);
          }
        }
      }

      public void OnEntityDestroy(Entity* entity) {
        var array = _f._ISignalOnEntityDestroySystems;
        for (Int32 i = 0; i < array.Length; ++i) {
          var system = array[i];
          if (_f.SystemIsEnabled(system.RuntimeIndex)) {
            system.OnEntityDestroy(_f, entity);
          }
        }
      }

      public void OnPlayerDataSet(PlayerRef player) {
        var array = _f._ISignalOnPlayerDataSet;
        for (Int32 i = 0; i < array.Length; ++i) {
          var system = array[i];
          if (_f.SystemIsEnabled(system.RuntimeIndex)) {
            system.OnPlayerDataSet(_f, player);
          }
        }
      }

      public void OnCollisionStatic(StaticCollisionInfo info) {
        var array = _f._ISignalOnCollisionStaticSystems;
        for (Int32 i = 0; i < array.Length; ++i) {
          var system = array[i];
          if (_f.SystemIsEnabled(system.RuntimeIndex)) {
            system.OnCollisionStatic(_f, info);
          }
        }
      }

      public void OnTriggerStatic(StaticCollisionInfo info) {
        var array = _f._ISignalOnTriggerStaticSystems;
        for (Int32 i = 0; i < array.Length; ++i) {
          var system = array[i];
          if (_f.SystemIsEnabled(system.RuntimeIndex)) {
            system.OnTriggerStatic(_f, info);
          }
        }
      }

      public void OnCollisionStaticPlayer(Player* player, StaticCollisionInfo info) {
        var array = _f._ISignalOnCollisionStaticPlayerSystems;
        for (Int32 i = 0; i < array.Length; ++i) {
          var system = array[i];
          if (_f.SystemIsEnabled(system.RuntimeIndex)) {
            system.OnCollisionStaticPlayer(_f, player, info);
          }
        }
      }

      public void OnTriggerStaticPlayer(Player* player, StaticCollisionInfo info) {
        var array = _f._ISignalOnTriggerStaticPlayerSystems;
        for (Int32 i = 0; i < array.Length; ++i) {
          var system = array[i];
          if (_f.SystemIsEnabled(system.RuntimeIndex)) {
            system.OnTriggerStaticPlayer(_f, player, info);
          }
        }
      }

      public void OnCollisionStaticBomb(Bomb* bomb, StaticCollisionInfo info) {
        var array = _f._ISignalOnCollisionStaticBombSystems;
        for (Int32 i = 0; i < array.Length; ++i) {
          var system = array[i];
          if (_f.SystemIsEnabled(system.RuntimeIndex)) {
            system.OnCollisionStaticBomb(_f, bomb, info);
          }
        }
      }

      public void OnTriggerStaticBomb(Bomb* bomb, StaticCollisionInfo info) {
        var array = _f._ISignalOnTriggerStaticBombSystems;
        for (Int32 i = 0; i < array.Length; ++i) {
          var system = array[i];
          if (_f.SystemIsEnabled(system.RuntimeIndex)) {
            system.OnTriggerStaticBomb(_f, bomb, info);
          }
        }
      }

      /// <summary>
      /// Raised by the physics step for an entity touching a static collider.
      /// </summary>
      public void OnStaticContact(StaticCollisionInfo info, Boolean trigger) {
        if (trigger) {
          OnTriggerStatic(info);
        } else {
          OnCollisionStatic(info);
        }
        switch (info.Entity->_ref._type) {
          case EntityTypes.Player:
            if (trigger) OnTriggerStaticPlayer((Player*)info.Entity, info); else OnCollisionStaticPlayer((Player*)info.Entity, info);
            break;
          case EntityTypes.Bomb:
            if (trigger) OnTriggerStaticBomb((Bomb*)info.Entity, info); else OnCollisionStaticBomb((Bomb*)info.Entity, info);
            break;
        }
      }
    }
  }
}
