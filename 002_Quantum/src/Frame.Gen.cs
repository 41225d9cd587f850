/*
 * Builds the entity side of a deterministic simulation frame and runs its lifecycle. The
 * constructor wires systems, configs, helpers and global state, and a 64-bit mask in the globals
 * records which systems are enabled. Entities live in fixed per-type slot arrays: CreateEntity
 * claims the first slot whose flags are zero, while the Destroy methods only mark an entity
 * pending and queue its reference. DestroyEntityInternal later checks that reference's version,
 * raises the destroy signals and frees the slot. The GetAll filters walk those arrays and return
 * pointer pairs for live entities that carry one component, and FrameSignals forwards each signal
 * to implementing systems whose enable bit is set at that moment.
 */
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
    /// <summary>
    /// The order of steps matters here. Runtime indices are assigned first, because both the enable
    /// mask and every signal dispatch identify a system by its RuntimeIndex. The _globals pointer
    /// is dereferenced only after AllocGen and InitGen have run.
    /// </summary>
    public Frame(FrameContext context, SystemBase[] systems, RuntimeConfig runtimeConfig, SimulationConfig simulationConfig, DeterministicSessionConfig sessionConfig, Int32 simulationRate) : base(context) {
      _systems = systems;
      // Each system's RuntimeIndex is its position in the array, so the system at index 0 owns bit
      // 0 of the enable mask, the one at index 5 owns bit 5 (value 32), and so on.
      for (Int32 i = 0; i < _systems.Length; ++i) {
        _systems[i].RuntimeIndex = i;
      }
      _runtimeConfig = runtimeConfig;
      _simulationConfig = simulationConfig;
      _sessionConfig = sessionConfig;
      _simulationRate = simulationRate;
      // Both helpers are handed this frame. FrameSignals, shown below, reaches the signal arrays
      // and the enable mask of the frame as _f.
      _frameEvents = new FrameEvents(this);
      _frameSignals = new FrameSignals(this);
      // Holds EntityRef values rather than pointers for entities waiting to be destroyed.
      // QueueDestroy appends to it at most once per entity, because the DestroyPending flag it
      // sets blocks any repeat.
      _destroy = new Queue<EntityRef>();
      _entityManifoldFilter = new DummyManifoldFilter();
      _animator = new AnimatorUpdater();
      _navMeshUpdater = new NavMeshUpdater();
      _scene3D = new DynamicScene3D();

      AllocGen();
      InitGen();
      // A system can receive one of these signals only if it appears in the matching array, since
      // the dispatch loops in FrameSignals iterate exactly these arrays.
      _ISignalOnPlayerDataSet = BuildSignalsArray<ISignalOnPlayerDataSet>();
      _ISignalOnEntityCreateSystems = BuildSignalsArray<ISignalOnEntityCreated>();
      _ISignalOnEntityDestroySystems = BuildSignalsArray<ISignalOnEntityDestroy>();
      _ISignalOnCollisionStaticSystems = BuildSignalsArray<ISignalOnCollisionStatic>();
      _ISignalOnTriggerStaticSystems = BuildSignalsArray<ISignalOnTriggerStatic>();

      // Fixed-point step length: a simulationRate of 60 gives DeltaTime = 1/60 in FP, and 30 gives
      // 1/30. TimeScale starts at one, so local and global time advance at the same speed until
      // something changes it.
      _globals->DeltaTime = FP._1 / simulationRate;
      _globals->Time.TimeScale = FP._1;
      // The generator state is stored inside the globals and seeded from the runtime config, so
      // the random sequence is part of frame state. RNG is a pointer to that field rather than to
      // a copy, so every draw through it advances the stored state.
      _globals->RngSession = new RNGSession(runtimeConfig.Seed);
      RNG = &_globals->RngSession;
      // Builds the initial enable mask from StartEnabled, and a system with StartEnabled false
      // keeps a zero bit. Unlike SystemEnable, this loop never calls OnEnabled.
      for (Int32 i = 0; i < _systems.Length; ++i) {
        if (_systems[i].StartEnabled) {
          // Each index owns one bit of the 64-bit mask. C# takes a ulong shift count modulo 64, so
          // distinct bits exist only for indices 0 through 63.
          _globals->_systemsEnabled |= 1UL << i;
        }
      }
      // A null map instance is tolerated. Map.Asset is then stored as null, and the ?. operator
      // hands DynamicScene null static colliders.
      var map = runtimeConfig.Map.Instance;
      _globals->Map.Asset = map;
      _scene = new DynamicScene(map?.StaticColliders2D);
    }

    public Boolean SystemIsEnabled(Int32 runtimeIndex) {
      // Tests a single bit: for runtimeIndex 3 the mask is ANDed with 8, and any nonzero result
      // means enabled.
      return (_globals->_systemsEnabled & (1UL << runtimeIndex)) != 0;
    }

    public Boolean SystemIsEnabled<T>() where T : SystemBase {
      // FindSystem<T> returns a pair whose Item0 is the system and Item1 its runtime index. When
      // Item0 is null, this method returns false without reading the mask.
      var system = FindSystem<T>();
      return system.Item0 != null && SystemIsEnabled(system.Item1);
    }

    public void SystemEnable<T>() where T : SystemBase {
      // The bit is set before OnEnabled is called, so signals raised from inside that callback
      // already reach the system. Enabling an already enabled system, or one with a null Item0,
      // does nothing, so OnEnabled never fires twice in a row.
      var system = FindSystem<T>();
      if (system.Item0 != null && !SystemIsEnabled(system.Item1)) {
        _globals->_systemsEnabled |= 1UL << system.Item1;
        system.Item0.OnEnabled(this);
      }
    }

    public void SystemDisable<T>() where T : SystemBase {
      // The bit is cleared before OnDisabled is called, so the system no longer receives signals
      // raised during that callback. Disabling an already disabled or unfound system is a no-op,
      // so OnDisabled never fires twice in a row.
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
      // A null pointer is ignored. Otherwise the header's type chooses the typed Destroy method,
      // which casts back to the full struct and queues it. A type with no case in the switch
      // leaves the entity untouched.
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

    /// <summary>
    /// Only an entity whose Active bit is set and whose DestroyPending bit is clear passes this
    /// test. Flags of Active mask to Active and are queued; Active|DestroyPending masks to both
    /// bits and returns; a free slot masks to zero and returns. A second destroy call in the same
    /// tick is therefore ignored.
    /// </summary>
    void QueueDestroy(Entity* entity) {
      if ((entity->_flags & (EntityFlags.Active | EntityFlags.DestroyPending)) != EntityFlags.Active) return;
      // Setting DestroyPending here hides the entity from every GetAll filter at once, even though
      // its slot stays occupied until DestroyEntityInternal frees it.
      entity->_flags |= EntityFlags.DestroyPending;
      // The reference is queued instead of the pointer so that DestroyEntityInternal can compare
      // versions before it acts on the slot.
      _destroy.Enqueue(entity->_ref);
    }

    /// <summary>
    /// Raises the destroy signals and frees the slot; the slot's version moves on, so old references
    /// no longer match.
    /// </summary>
    void DestroyEntityInternal(EntityRef entityRef) {
      // Stays null for a type with no case, and the guard after the switch turns that into a
      // no-op.
      Entity* entity = null;
      // Each case resolves the slot by index and raises the typed destroy signal only when the
      // slot's version still equals the ref's. A ref whose slot has been freed and reused carries
      // an older version, so it is skipped.
      switch (entityRef._type) {
        case EntityTypes.Player:
          entity = &_entities->Player(entityRef._index)->_entity;
          if (entity->_ref._version == entityRef._version) _frameSignals.OnPlayerDestroy((Player*)entity);
          break;
        case EntityTypes.Bullet:
          entity = &_entities->Bullet(entityRef._index)->_entity;
          if (entity->_ref._version == entityRef._version) _frameSignals.OnBulletDestroy((Bullet*)entity);
          break;
        case EntityTypes.Teleporter:
          entity = &_entities->Teleporter(entityRef._index)->_entity;
          if (entity->_ref._version == entityRef._version) _frameSignals.OnTeleporterDestroy((Teleporter*)entity);
          break;
        case EntityTypes.AmmunitionCrate:
          entity = &_entities->AmmunitionCrate(entityRef._index)->_entity;
          if (entity->_ref._version == entityRef._version) _frameSignals.OnAmmunitionCrateDestroy((AmmunitionCrate*)entity);
          break;
        case EntityTypes.DestructionPiece:
          entity = &_entities->DestructionPiece(entityRef._index)->_entity;
          if (entity->_ref._version == entityRef._version) _frameSignals.OnDestructionPieceDestroy((DestructionPiece*)entity);
          break;
        case EntityTypes.PlayerHitboxPart:
          entity = &_entities->PlayerHitboxPart(entityRef._index)->_entity;
          if (entity->_ref._version == entityRef._version) _frameSignals.OnPlayerHitboxPartDestroy((PlayerHitboxPart*)entity);
          break;
        case EntityTypes.BulletRipple:
          entity = &_entities->BulletRipple(entityRef._index)->_entity;
          if (entity->_ref._version == entityRef._version) _frameSignals.OnBulletRippleDestroy((BulletRipple*)entity);
          break;
        case EntityTypes.SlowmotionSoundEffect:
          entity = &_entities->SlowmotionSoundEffect(entityRef._index)->_entity;
          if (entity->_ref._version == entityRef._version) _frameSignals.OnSlowmotionSoundEffectDestroy((SlowmotionSoundEffect*)entity);
          break;
        case EntityTypes.SlowmotionParticleEffect:
          entity = &_entities->SlowmotionParticleEffect(entityRef._index)->_entity;
          if (entity->_ref._version == entityRef._version) _frameSignals.OnSlowmotionParticleEffectDestroy((SlowmotionParticleEffect*)entity);
          break;
        case EntityTypes.Decoil:
          entity = &_entities->Decoil(entityRef._index)->_entity;
          if (entity->_ref._version == entityRef._version) _frameSignals.OnDecoilDestroy((Decoil*)entity);
          break;
        case EntityTypes.Icicle:
          entity = &_entities->Icicle(entityRef._index)->_entity;
          if (entity->_ref._version == entityRef._version) _frameSignals.OnIcicleDestroy((Icicle*)entity);
          break;
        case EntityTypes.Flyer:
          entity = &_entities->Flyer(entityRef._index)->_entity;
          if (entity->_ref._version == entityRef._version) _frameSignals.OnFlyerDestroy((Flyer*)entity);
          break;
        case EntityTypes.Jumper:
          entity = &_entities->Jumper(entityRef._index)->_entity;
          if (entity->_ref._version == entityRef._version) _frameSignals.OnJumperDestroy((Jumper*)entity);
          break;
        case EntityTypes.Bomb:
          entity = &_entities->Bomb(entityRef._index)->_entity;
          if (entity->_ref._version == entityRef._version) _frameSignals.OnBombDestroy((Bomb*)entity);
          break;
        case EntityTypes.Walker:
          entity = &_entities->Walker(entityRef._index)->_entity;
          if (entity->_ref._version == entityRef._version) _frameSignals.OnWalkerDestroy((Walker*)entity);
          break;
        case EntityTypes.EnemySpawner:
          entity = &_entities->EnemySpawner(entityRef._index)->_entity;
          if (entity->_ref._version == entityRef._version) _frameSignals.OnEnemySpawnerDestroy((EnemySpawner*)entity);
          break;
        case EntityTypes.SpecialLevelCollider:
          entity = &_entities->SpecialLevelCollider(entityRef._index)->_entity;
          if (entity->_ref._version == entityRef._version) _frameSignals.OnSpecialLevelColliderDestroy((SpecialLevelCollider*)entity);
          break;
        case EntityTypes.MovingPlatform:
          entity = &_entities->MovingPlatform(entityRef._index)->_entity;
          if (entity->_ref._version == entityRef._version) _frameSignals.OnMovingPlatformDestroy((MovingPlatform*)entity);
          break;
        case EntityTypes.MovingPlatformCollider:
          entity = &_entities->MovingPlatformCollider(entityRef._index)->_entity;
          if (entity->_ref._version == entityRef._version) _frameSignals.OnMovingPlatformColliderDestroy((MovingPlatformCollider*)entity);
          break;
      }
      // The same version test is repeated, so the generic OnEntityDestroy and EntityDestroy run
      // only for the entity that was actually queued. Handlers therefore always see the typed
      // destroy signal before the generic one.
      if (entity == null || entity->_ref._version != entityRef._version) return;
      _frameSignals.OnEntityDestroy(entity);
      // EntityDestroy is called after both signals, so every destroy handler runs while the slot
      // has not yet been released.
      EntityDestroy(entity);
    }

    public void SetCullable(Entity* entity, Boolean cullable) {
      // Null is ignored. Turning culling off also clears Culled, so an already culled entity is
      // returned by excludeCulled filters immediately. Turning culling back on only clears
      // NotCullable and never sets Culled itself.
      if (entity == null) return;
      if (cullable) {
        entity->_flags &= ~EntityFlags.NotCullable;
      } else {
        entity->_flags |= EntityFlags.NotCullable;
        entity->_flags &= ~EntityFlags.Culled;
      }
    }

    /// <summary>
    /// Takes the first free slot of a kind; its components start cleared.
    /// </summary>
    Entity* CreateEntity(Entity* first, Int32 size, Int32 count) {
      // Linear scan over count slots spaced size bytes apart, starting at the kind's first slot. A
      // slot counts as free only when its flags are entirely zero, so an entity that is merely
      // pending destruction still occupies its slot.
      for (Int32 i = 0; i < count; ++i) {
        // Byte arithmetic on the slot stride: with size 48, slot 2 starts 96 bytes after first.
        // Callers pass the size of the full typed struct, such as sizeof(Player), because passing
        // the size of Entity alone would step into the middle of other slots.
        var entity = (Entity*)((byte*)first + i * size);
        if (entity->_flags == 0) {
          // The header is copied out before zeroing and written back afterwards. The slot thus
          // keeps its reference, with type, index and version, while everything else in the struct
          // is cleared.
          var header = *entity;
          Native.Zero((byte*)entity, size);
          *entity = header;
          // EntityCreate receives the slot with its header restored. The typed creation signals
          // run only after this method returns.
          EntityCreate(entity);
          return entity;
        }
      }
      // Reached when every slot of the kind is occupied, including slots still waiting for
      // destruction. The message reads the type from slot 0's header and adds the slot count.
      throw new InvalidOperationException("No free slot for " + first->_ref._type + " (" + count + ")");
    }

    /// <summary>
    /// The typed created signal runs first, then the generic OnEntityCreated. Both run before the
    /// pointer reaches the caller, so handlers see zeroed components rather than values the caller
    /// assigns afterwards.
    /// </summary>
    public Player* CreatePlayer() {
      // Player(0) is the first player slot, and Player.MAX_COUNT bounds the scan, so creation
      // throws once that many players are occupying slots.
      var ptr = (Player*)CreateEntity(&_entities->Player(0)->_entity, sizeof(Player), Player.MAX_COUNT);
      _frameSignals.OnPlayerCreated(ptr);
      _frameSignals.OnEntityCreated(&ptr->_entity);
      return ptr;
    }

    public void DestroyPlayer(Player* ptr) {
      // Null is ignored. Nothing is freed here; the entity is only marked and queued by
      // QueueDestroy, and it vanishes from filters until the queue is processed.
      if (ptr != null) QueueDestroy(&ptr->_entity);
    }

    public Bullet* CreateBullet() {
      // Same creation pattern as CreatePlayer, walking only the bullet slots and bounded by
      // Bullet.MAX_COUNT.
      var ptr = (Bullet*)CreateEntity(&_entities->Bullet(0)->_entity, sizeof(Bullet), Bullet.MAX_COUNT);
      _frameSignals.OnBulletCreated(ptr);
      _frameSignals.OnEntityCreated(&ptr->_entity);
      return ptr;
    }

    public void DestroyBullet(Bullet* ptr) {
      // A bullet destroyed twice in one tick is queued once, because QueueDestroy rejects it when
      // DestroyPending is already set.
      if (ptr != null) QueueDestroy(&ptr->_entity);
    }

    public Teleporter* CreateTeleporter() {
      var ptr = (Teleporter*)CreateEntity(&_entities->Teleporter(0)->_entity, sizeof(Teleporter), Teleporter.MAX_COUNT);
      _frameSignals.OnTeleporterCreated(ptr);
      _frameSignals.OnEntityCreated(&ptr->_entity);
      return ptr;
    }

    public void DestroyTeleporter(Teleporter* ptr) {
      if (ptr != null) QueueDestroy(&ptr->_entity);
    }

    public AmmunitionCrate* CreateAmmunitionCrate() {
      var ptr = (AmmunitionCrate*)CreateEntity(&_entities->AmmunitionCrate(0)->_entity, sizeof(AmmunitionCrate), AmmunitionCrate.MAX_COUNT);
      _frameSignals.OnAmmunitionCrateCreated(ptr);
      _frameSignals.OnEntityCreated(&ptr->_entity);
      return ptr;
    }

    public void DestroyAmmunitionCrate(AmmunitionCrate* ptr) {
      if (ptr != null) QueueDestroy(&ptr->_entity);
    }

    public DestructionPiece* CreateDestructionPiece() {
      var ptr = (DestructionPiece*)CreateEntity(&_entities->DestructionPiece(0)->_entity, sizeof(DestructionPiece), DestructionPiece.MAX_COUNT);
      _frameSignals.OnDestructionPieceCreated(ptr);
      _frameSignals.OnEntityCreated(&ptr->_entity);
      return ptr;
    }

    public void DestroyDestructionPiece(DestructionPiece* ptr) {
      if (ptr != null) QueueDestroy(&ptr->_entity);
    }

    public PlayerHitboxPart* CreatePlayerHitboxPart() {
      // Hitbox parts take part in no GetAll filter, so they are found only through the pointer
      // returned here or through signal handlers.
      var ptr = (PlayerHitboxPart*)CreateEntity(&_entities->PlayerHitboxPart(0)->_entity, sizeof(PlayerHitboxPart), PlayerHitboxPart.MAX_COUNT);
      _frameSignals.OnPlayerHitboxPartCreated(ptr);
      _frameSignals.OnEntityCreated(&ptr->_entity);
      return ptr;
    }

    public void DestroyPlayerHitboxPart(PlayerHitboxPart* ptr) {
      if (ptr != null) QueueDestroy(&ptr->_entity);
    }

    public BulletRipple* CreateBulletRipple() {
      var ptr = (BulletRipple*)CreateEntity(&_entities->BulletRipple(0)->_entity, sizeof(BulletRipple), BulletRipple.MAX_COUNT);
      _frameSignals.OnBulletRippleCreated(ptr);
      _frameSignals.OnEntityCreated(&ptr->_entity);
      return ptr;
    }

    public void DestroyBulletRipple(BulletRipple* ptr) {
      if (ptr != null) QueueDestroy(&ptr->_entity);
    }

    public SlowmotionSoundEffect* CreateSlowmotionSoundEffect() {
      var ptr = (SlowmotionSoundEffect*)CreateEntity(&_entities->SlowmotionSoundEffect(0)->_entity, sizeof(SlowmotionSoundEffect), SlowmotionSoundEffect.MAX_COUNT);
      _frameSignals.OnSlowmotionSoundEffectCreated(ptr);
      _frameSignals.OnEntityCreated(&ptr->_entity);
      return ptr;
    }

    public void DestroySlowmotionSoundEffect(SlowmotionSoundEffect* ptr) {
      if (ptr != null) QueueDestroy(&ptr->_entity);
    }

    public SlowmotionParticleEffect* CreateSlowmotionParticleEffect() {
      var ptr = (SlowmotionParticleEffect*)CreateEntity(&_entities->SlowmotionParticleEffect(0)->_entity, sizeof(SlowmotionParticleEffect), SlowmotionParticleEffect.MAX_COUNT);
      _frameSignals.OnSlowmotionParticleEffectCreated(ptr);
      _frameSignals.OnEntityCreated(&ptr->_entity);
      return ptr;
    }

    public void DestroySlowmotionParticleEffect(SlowmotionParticleEffect* ptr) {
      if (ptr != null) QueueDestroy(&ptr->_entity);
    }

    public Decoil* CreateDecoil() {
      var ptr = (Decoil*)CreateEntity(&_entities->Decoil(0)->_entity, sizeof(Decoil), Decoil.MAX_COUNT);
      _frameSignals.OnDecoilCreated(ptr);
      _frameSignals.OnEntityCreated(&ptr->_entity);
      return ptr;
    }

    public void DestroyDecoil(Decoil* ptr) {
      if (ptr != null) QueueDestroy(&ptr->_entity);
    }

    public Icicle* CreateIcicle() {
      // An icicle is returned by the danger, death, local time and dynamic body filters once
      // created, provided it stays active and is not pending destruction.
      var ptr = (Icicle*)CreateEntity(&_entities->Icicle(0)->_entity, sizeof(Icicle), Icicle.MAX_COUNT);
      _frameSignals.OnIcicleCreated(ptr);
      _frameSignals.OnEntityCreated(&ptr->_entity);
      return ptr;
    }

    public void DestroyIcicle(Icicle* ptr) {
      if (ptr != null) QueueDestroy(&ptr->_entity);
    }

    public Flyer* CreateFlyer() {
      var ptr = (Flyer*)CreateEntity(&_entities->Flyer(0)->_entity, sizeof(Flyer), Flyer.MAX_COUNT);
      _frameSignals.OnFlyerCreated(ptr);
      _frameSignals.OnEntityCreated(&ptr->_entity);
      return ptr;
    }

    public void DestroyFlyer(Flyer* ptr) {
      if (ptr != null) QueueDestroy(&ptr->_entity);
    }

    public Jumper* CreateJumper() {
      var ptr = (Jumper*)CreateEntity(&_entities->Jumper(0)->_entity, sizeof(Jumper), Jumper.MAX_COUNT);
      _frameSignals.OnJumperCreated(ptr);
      _frameSignals.OnEntityCreated(&ptr->_entity);
      return ptr;
    }

    public void DestroyJumper(Jumper* ptr) {
      if (ptr != null) QueueDestroy(&ptr->_entity);
    }

    public Bomb* CreateBomb() {
      var ptr = (Bomb*)CreateEntity(&_entities->Bomb(0)->_entity, sizeof(Bomb), Bomb.MAX_COUNT);
      _frameSignals.OnBombCreated(ptr);
      _frameSignals.OnEntityCreated(&ptr->_entity);
      return ptr;
    }

    public void DestroyBomb(Bomb* ptr) {
      if (ptr != null) QueueDestroy(&ptr->_entity);
    }

    public Walker* CreateWalker() {
      // A new walker is zeroed, so its Enemy, DangerTrigger and DynamicBody components start
      // cleared until a created-signal handler or the caller sets them.
      var ptr = (Walker*)CreateEntity(&_entities->Walker(0)->_entity, sizeof(Walker), Walker.MAX_COUNT);
      _frameSignals.OnWalkerCreated(ptr);
      _frameSignals.OnEntityCreated(&ptr->_entity);
      return ptr;
    }

    public void DestroyWalker(Walker* ptr) {
      if (ptr != null) QueueDestroy(&ptr->_entity);
    }

    public EnemySpawner* CreateEnemySpawner() {
      var ptr = (EnemySpawner*)CreateEntity(&_entities->EnemySpawner(0)->_entity, sizeof(EnemySpawner), EnemySpawner.MAX_COUNT);
      _frameSignals.OnEnemySpawnerCreated(ptr);
      _frameSignals.OnEntityCreated(&ptr->_entity);
      return ptr;
    }

    public void DestroyEnemySpawner(EnemySpawner* ptr) {
      if (ptr != null) QueueDestroy(&ptr->_entity);
    }

    public void DestroySpecialLevelCollider(SpecialLevelCollider* ptr) {
      // Queues like the other Destroy methods. DestroyEntityInternal has a matching case that
      // raises OnSpecialLevelColliderDestroy before the generic destroy signal.
      if (ptr != null) QueueDestroy(&ptr->_entity);
    }

    public MovingPlatform* CreateMovingPlatform() {
      // Platforms are created without a collider. A MovingPlatformCollider is a separate entity
      // made by CreateMovingPlatformCollider.
      var ptr = (MovingPlatform*)CreateEntity(&_entities->MovingPlatform(0)->_entity, sizeof(MovingPlatform), MovingPlatform.MAX_COUNT);
      _frameSignals.OnMovingPlatformCreated(ptr);
      _frameSignals.OnEntityCreated(&ptr->_entity);
      return ptr;
    }

    public void DestroyMovingPlatform(MovingPlatform* ptr) {
      if (ptr != null) QueueDestroy(&ptr->_entity);
    }

    public MovingPlatformCollider* CreateMovingPlatformCollider() {
      var ptr = (MovingPlatformCollider*)CreateEntity(&_entities->MovingPlatformCollider(0)->_entity, sizeof(MovingPlatformCollider), MovingPlatformCollider.MAX_COUNT);
      _frameSignals.OnMovingPlatformColliderCreated(ptr);
      _frameSignals.OnEntityCreated(&ptr->_entity);
      return ptr;
    }

    public void DestroyMovingPlatformCollider(MovingPlatformCollider* ptr) {
      if (ptr != null) QueueDestroy(&ptr->_entity);
    }

    /// <summary>
    /// Only enemy spawners carry this component, so only their slots are scanned. Each result pairs
    /// the entity header with a pointer to the component inside the same slot.
    /// </summary>
    public Buffer<BulletDestroyTriggerFilter> GetAllBulletDestroyTriggers(Boolean excludeCulled = false) {
      var buffer = Buffer<BulletDestroyTriggerFilter>.Alloc(9);
      // The mask includes DestroyPending, plus Culled when excludeCulled is true. Requiring the
      // masked flags to equal exactly Active keeps entities that are active, not pending
      // destruction and, when asked, not culled.
      var flags = EntityFlags.Active | EntityFlags.DestroyPending | (excludeCulled ? EntityFlags.Culled : 0);
      for (Int32 i = 0; i < EnemySpawner.MAX_COUNT; ++i) {
        var ptr = _entities->EnemySpawner(i);
        // With excludeCulled false, flags of Active|Culled mask to Active and the spawner is
        // included. With excludeCulled true they mask to Active|Culled and it is skipped.
        if ((ptr->_entity._flags & flags) == EntityFlags.Active) buffer.Add(new BulletDestroyTriggerFilter { Entity = &ptr->_entity, BulletDestroyTrigger = &ptr->BulletDestroyTrigger });
      }
      // The buffer holds pointers into slot memory. If a listed entity is freed and CreateEntity
      // reuses its slot, those pointers then address the new occupant.
      return buffer;
    }

    /// <summary>
    /// Results come out grouped by type, players before enemy spawners, and in slot order within
    /// each type.
    /// </summary>
    public Buffer<CameraTargetFilter> GetAllCameraTargets(Boolean excludeCulled = false) {
      var buffer = Buffer<CameraTargetFilter>.Alloc(14);
      var flags = EntityFlags.Active | EntityFlags.DestroyPending | (excludeCulled ? EntityFlags.Culled : 0);
      for (Int32 i = 0; i < Player.MAX_COUNT; ++i) {
        var ptr = _entities->Player(i);
        if ((ptr->_entity._flags & flags) == EntityFlags.Active) buffer.Add(new CameraTargetFilter { Entity = &ptr->_entity, CameraTarget = &ptr->CameraTarget });
      }
      for (Int32 i = 0; i < EnemySpawner.MAX_COUNT; ++i) {
        var ptr = _entities->EnemySpawner(i);
        if ((ptr->_entity._flags & flags) == EntityFlags.Active) buffer.Add(new CameraTargetFilter { Entity = &ptr->_entity, CameraTarget = &ptr->CameraTarget });
      }
      return buffer;
    }

    /// <summary>
    /// Scans bullets, icicles, flyers, jumpers, bombs, walkers and enemy spawners in that order.
    /// Within each kind the loop runs over every slot up to MAX_COUNT, occupied or not.
    /// </summary>
    public Buffer<DangerTriggerFilter> GetAllDangerTriggers(Boolean excludeCulled = false) {
      var buffer = Buffer<DangerTriggerFilter>.Alloc(136);
      var flags = EntityFlags.Active | EntityFlags.DestroyPending | (excludeCulled ? EntityFlags.Culled : 0);
      for (Int32 i = 0; i < Bullet.MAX_COUNT; ++i) {
        var ptr = _entities->Bullet(i);
        if ((ptr->_entity._flags & flags) == EntityFlags.Active) buffer.Add(new DangerTriggerFilter { Entity = &ptr->_entity, DangerTrigger = &ptr->DangerTrigger });
      }
      for (Int32 i = 0; i < Icicle.MAX_COUNT; ++i) {
        var ptr = _entities->Icicle(i);
        if ((ptr->_entity._flags & flags) == EntityFlags.Active) buffer.Add(new DangerTriggerFilter { Entity = &ptr->_entity, DangerTrigger = &ptr->DangerTrigger });
      }
      for (Int32 i = 0; i < Flyer.MAX_COUNT; ++i) {
        var ptr = _entities->Flyer(i);
        if ((ptr->_entity._flags & flags) == EntityFlags.Active) buffer.Add(new DangerTriggerFilter { Entity = &ptr->_entity, DangerTrigger = &ptr->DangerTrigger });
      }
      for (Int32 i = 0; i < Jumper.MAX_COUNT; ++i) {
        var ptr = _entities->Jumper(i);
        if ((ptr->_entity._flags & flags) == EntityFlags.Active) buffer.Add(new DangerTriggerFilter { Entity = &ptr->_entity, DangerTrigger = &ptr->DangerTrigger });
      }
      for (Int32 i = 0; i < Bomb.MAX_COUNT; ++i) {
        var ptr = _entities->Bomb(i);
        if ((ptr->_entity._flags & flags) == EntityFlags.Active) buffer.Add(new DangerTriggerFilter { Entity = &ptr->_entity, DangerTrigger = &ptr->DangerTrigger });
      }
      for (Int32 i = 0; i < Walker.MAX_COUNT; ++i) {
        var ptr = _entities->Walker(i);
        if ((ptr->_entity._flags & flags) == EntityFlags.Active) buffer.Add(new DangerTriggerFilter { Entity = &ptr->_entity, DangerTrigger = &ptr->DangerTrigger });
      }
      for (Int32 i = 0; i < EnemySpawner.MAX_COUNT; ++i) {
        var ptr = _entities->EnemySpawner(i);
        if ((ptr->_entity._flags & flags) == EntityFlags.Active) buffer.Add(new DangerTriggerFilter { Entity = &ptr->_entity, DangerTrigger = &ptr->DangerTrigger });
      }
      return buffer;
    }

    /// <summary>
    /// Covers the same kinds as the danger filter except bullets, again grouped by type in
    /// declaration order.
    /// </summary>
    public Buffer<DeathTriggerFilter> GetAllDeathTriggers(Boolean excludeCulled = false) {
      var buffer = Buffer<DeathTriggerFilter>.Alloc(86);
      var flags = EntityFlags.Active | EntityFlags.DestroyPending | (excludeCulled ? EntityFlags.Culled : 0);
      for (Int32 i = 0; i < Icicle.MAX_COUNT; ++i) {
        var ptr = _entities->Icicle(i);
        if ((ptr->_entity._flags & flags) == EntityFlags.Active) buffer.Add(new DeathTriggerFilter { Entity = &ptr->_entity, DeathTrigger = &ptr->DeathTrigger });
      }
      for (Int32 i = 0; i < Flyer.MAX_COUNT; ++i) {
        var ptr = _entities->Flyer(i);
        if ((ptr->_entity._flags & flags) == EntityFlags.Active) buffer.Add(new DeathTriggerFilter { Entity = &ptr->_entity, DeathTrigger = &ptr->DeathTrigger });
      }
      for (Int32 i = 0; i < Jumper.MAX_COUNT; ++i) {
        var ptr = _entities->Jumper(i);
        if ((ptr->_entity._flags & flags) == EntityFlags.Active) buffer.Add(new DeathTriggerFilter { Entity = &ptr->_entity, DeathTrigger = &ptr->DeathTrigger });
      }
      for (Int32 i = 0; i < Bomb.MAX_COUNT; ++i) {
        var ptr = _entities->Bomb(i);
        if ((ptr->_entity._flags & flags) == EntityFlags.Active) buffer.Add(new DeathTriggerFilter { Entity = &ptr->_entity, DeathTrigger = &ptr->DeathTrigger });
      }
      for (Int32 i = 0; i < Walker.MAX_COUNT; ++i) {
        var ptr = _entities->Walker(i);
        if ((ptr->_entity._flags & flags) == EntityFlags.Active) buffer.Add(new DeathTriggerFilter { Entity = &ptr->_entity, DeathTrigger = &ptr->DeathTrigger });
      }
      for (Int32 i = 0; i < EnemySpawner.MAX_COUNT; ++i) {
        var ptr = _entities->EnemySpawner(i);
        if ((ptr->_entity._flags & flags) == EntityFlags.Active) buffer.Add(new DeathTriggerFilter { Entity = &ptr->_entity, DeathTrigger = &ptr->DeathTrigger });
      }
      return buffer;
    }

    /// <summary>
    /// Collects only flyers, jumpers, bombs and walkers. Enemy spawners are absent from this list
    /// although they share several other components with the enemies.
    /// </summary>
    public Buffer<EnemyFilter> GetAllEnemies(Boolean excludeCulled = false) {
      var buffer = Buffer<EnemyFilter>.Alloc(50);
      var flags = EntityFlags.Active | EntityFlags.DestroyPending | (excludeCulled ? EntityFlags.Culled : 0);
      for (Int32 i = 0; i < Flyer.MAX_COUNT; ++i) {
        var ptr = _entities->Flyer(i);
        if ((ptr->_entity._flags & flags) == EntityFlags.Active) buffer.Add(new EnemyFilter { Entity = &ptr->_entity, Enemy = &ptr->Enemy });
      }
      for (Int32 i = 0; i < Jumper.MAX_COUNT; ++i) {
        var ptr = _entities->Jumper(i);
        if ((ptr->_entity._flags & flags) == EntityFlags.Active) buffer.Add(new EnemyFilter { Entity = &ptr->_entity, Enemy = &ptr->Enemy });
      }
      for (Int32 i = 0; i < Bomb.MAX_COUNT; ++i) {
        var ptr = _entities->Bomb(i);
        if ((ptr->_entity._flags & flags) == EntityFlags.Active) buffer.Add(new EnemyFilter { Entity = &ptr->_entity, Enemy = &ptr->Enemy });
      }
      for (Int32 i = 0; i < Walker.MAX_COUNT; ++i) {
        var ptr = _entities->Walker(i);
        if ((ptr->_entity._flags & flags) == EntityFlags.Active) buffer.Add(new EnemyFilter { Entity = &ptr->_entity, Enemy = &ptr->Enemy });
      }
      return buffer;
    }

    /// <summary>
    /// The widest filter, walking twelve entity kinds from players to enemy spawners. A GetAll call
    /// touches every slot of every listed kind, so its cost grows with the sum of their MAX_COUNT
    /// values rather than with live entities.
    /// </summary>
    public Buffer<LocalTimeFilter> GetAllLocalTimes(Boolean excludeCulled = false) {
      var buffer = Buffer<LocalTimeFilter>.Alloc(402);
      var flags = EntityFlags.Active | EntityFlags.DestroyPending | (excludeCulled ? EntityFlags.Culled : 0);
      for (Int32 i = 0; i < Player.MAX_COUNT; ++i) {
        var ptr = _entities->Player(i);
        if ((ptr->_entity._flags & flags) == EntityFlags.Active) buffer.Add(new LocalTimeFilter { Entity = &ptr->_entity, LocalTime = &ptr->LocalTime });
      }
      for (Int32 i = 0; i < Bullet.MAX_COUNT; ++i) {
        var ptr = _entities->Bullet(i);
        if ((ptr->_entity._flags & flags) == EntityFlags.Active) buffer.Add(new LocalTimeFilter { Entity = &ptr->_entity, LocalTime = &ptr->LocalTime });
      }
      for (Int32 i = 0; i < DestructionPiece.MAX_COUNT; ++i) {
        var ptr = _entities->DestructionPiece(i);
        if ((ptr->_entity._flags & flags) == EntityFlags.Active) buffer.Add(new LocalTimeFilter { Entity = &ptr->_entity, LocalTime = &ptr->LocalTime });
      }
      for (Int32 i = 0; i < SlowmotionSoundEffect.MAX_COUNT; ++i) {
        var ptr = _entities->SlowmotionSoundEffect(i);
        if ((ptr->_entity._flags & flags) == EntityFlags.Active) buffer.Add(new LocalTimeFilter { Entity = &ptr->_entity, LocalTime = &ptr->LocalTime });
      }
      for (Int32 i = 0; i < SlowmotionParticleEffect.MAX_COUNT; ++i) {
        var ptr = _entities->SlowmotionParticleEffect(i);
        if ((ptr->_entity._flags & flags) == EntityFlags.Active) buffer.Add(new LocalTimeFilter { Entity = &ptr->_entity, LocalTime = &ptr->LocalTime });
      }
      for (Int32 i = 0; i < Decoil.MAX_COUNT; ++i) {
        var ptr = _entities->Decoil(i);
        if ((ptr->_entity._flags & flags) == EntityFlags.Active) buffer.Add(new LocalTimeFilter { Entity = &ptr->_entity, LocalTime = &ptr->LocalTime });
      }
      for (Int32 i = 0; i < Icicle.MAX_COUNT; ++i) {
        var ptr = _entities->Icicle(i);
        if ((ptr->_entity._flags & flags) == EntityFlags.Active) buffer.Add(new LocalTimeFilter { Entity = &ptr->_entity, LocalTime = &ptr->LocalTime });
      }
      for (Int32 i = 0; i < Flyer.MAX_COUNT; ++i) {
        var ptr = _entities->Flyer(i);
        if ((ptr->_entity._flags & flags) == EntityFlags.Active) buffer.Add(new LocalTimeFilter { Entity = &ptr->_entity, LocalTime = &ptr->LocalTime });
      }
      for (Int32 i = 0; i < Jumper.MAX_COUNT; ++i) {
        var ptr = _entities->Jumper(i);
        if ((ptr->_entity._flags & flags) == EntityFlags.Active) buffer.Add(new LocalTimeFilter { Entity = &ptr->_entity, LocalTime = &ptr->LocalTime });
      }
      for (Int32 i = 0; i < Bomb.MAX_COUNT; ++i) {
        var ptr = _entities->Bomb(i);
        if ((ptr->_entity._flags & flags) == EntityFlags.Active) buffer.Add(new LocalTimeFilter { Entity = &ptr->_entity, LocalTime = &ptr->LocalTime });
      }
      for (Int32 i = 0; i < Walker.MAX_COUNT; ++i) {
        var ptr = _entities->Walker(i);
        if ((ptr->_entity._flags & flags) == EntityFlags.Active) buffer.Add(new LocalTimeFilter { Entity = &ptr->_entity, LocalTime = &ptr->LocalTime });
      }
      for (Int32 i = 0; i < EnemySpawner.MAX_COUNT; ++i) {
        var ptr = _entities->EnemySpawner(i);
        if ((ptr->_entity._flags & flags) == EntityFlags.Active) buffer.Add(new LocalTimeFilter { Entity = &ptr->_entity, LocalTime = &ptr->LocalTime });
      }
      return buffer;
    }

    /// <summary>
    /// Collects sound effects, particle effects and decoils, the kinds that carry a LifeSpan
    /// component.
    /// </summary>
    public Buffer<LifeSpanFilter> GetAllLifeSpans(Boolean excludeCulled = false) {
      var buffer = Buffer<LifeSpanFilter>.Alloc(205);
      var flags = EntityFlags.Active | EntityFlags.DestroyPending | (excludeCulled ? EntityFlags.Culled : 0);
      for (Int32 i = 0; i < SlowmotionSoundEffect.MAX_COUNT; ++i) {
        var ptr = _entities->SlowmotionSoundEffect(i);
        if ((ptr->_entity._flags & flags) == EntityFlags.Active) buffer.Add(new LifeSpanFilter { Entity = &ptr->_entity, LifeSpan = &ptr->LifeSpan });
      }
      for (Int32 i = 0; i < SlowmotionParticleEffect.MAX_COUNT; ++i) {
        var ptr = _entities->SlowmotionParticleEffect(i);
        if ((ptr->_entity._flags & flags) == EntityFlags.Active) buffer.Add(new LifeSpanFilter { Entity = &ptr->_entity, LifeSpan = &ptr->LifeSpan });
      }
      for (Int32 i = 0; i < Decoil.MAX_COUNT; ++i) {
        var ptr = _entities->Decoil(i);
        if ((ptr->_entity._flags & flags) == EntityFlags.Active) buffer.Add(new LifeSpanFilter { Entity = &ptr->_entity, LifeSpan = &ptr->LifeSpan });
      }
      return buffer;
    }

    /// <summary>
    /// Collects sound effects and moving platform colliders. Their TransformParent component is
    /// reached through the same slot as the entity header.
    /// </summary>
    public Buffer<TransformParentFilter> GetAllTransformParents(Boolean excludeCulled = false) {
      var buffer = Buffer<TransformParentFilter>.Alloc(130);
      var flags = EntityFlags.Active | EntityFlags.DestroyPending | (excludeCulled ? EntityFlags.Culled : 0);
      for (Int32 i = 0; i < SlowmotionSoundEffect.MAX_COUNT; ++i) {
        var ptr = _entities->SlowmotionSoundEffect(i);
        if ((ptr->_entity._flags & flags) == EntityFlags.Active) buffer.Add(new TransformParentFilter { Entity = &ptr->_entity, TransformParent = &ptr->TransformParent });
      }
      for (Int32 i = 0; i < MovingPlatformCollider.MAX_COUNT; ++i) {
        var ptr = _entities->MovingPlatformCollider(i);
        if ((ptr->_entity._flags & flags) == EntityFlags.Active) buffer.Add(new TransformParentFilter { Entity = &ptr->_entity, TransformParent = &ptr->TransformParent });
      }
      return buffer;
    }

    /// <summary>
    /// Scans only player slots.
    /// </summary>
    public Buffer<SlowmotionCircleFilter> GetAllSlowmotionCircles(Boolean excludeCulled = false) {
      var buffer = Buffer<SlowmotionCircleFilter>.Alloc(5);
      var flags = EntityFlags.Active | EntityFlags.DestroyPending | (excludeCulled ? EntityFlags.Culled : 0);
      for (Int32 i = 0; i < Player.MAX_COUNT; ++i) {
        var ptr = _entities->Player(i);
        if ((ptr->_entity._flags & flags) == EntityFlags.Active) buffer.Add(new SlowmotionCircleFilter { Entity = &ptr->_entity, SlowmotionCircle = &ptr->SlowmotionCircle });
      }
      return buffer;
    }

    /// <summary>
    /// Players are listed before bullets, and each in slot order.
    /// </summary>
    public Buffer<TeleportableFilter> GetAllTeleportables(Boolean excludeCulled = false) {
      var buffer = Buffer<TeleportableFilter>.Alloc(55);
      var flags = EntityFlags.Active | EntityFlags.DestroyPending | (excludeCulled ? EntityFlags.Culled : 0);
      for (Int32 i = 0; i < Player.MAX_COUNT; ++i) {
        var ptr = _entities->Player(i);
        if ((ptr->_entity._flags & flags) == EntityFlags.Active) buffer.Add(new TeleportableFilter { Entity = &ptr->_entity, Teleportable = &ptr->Teleportable });
      }
      for (Int32 i = 0; i < Bullet.MAX_COUNT; ++i) {
        var ptr = _entities->Bullet(i);
        if ((ptr->_entity._flags & flags) == EntityFlags.Active) buffer.Add(new TeleportableFilter { Entity = &ptr->_entity, Teleportable = &ptr->Teleportable });
      }
      return buffer;
    }

    /// <summary>
    /// Collects players, destruction pieces, icicles, flyers, jumpers, bombs, walkers, special
    /// level colliders and moving platform colliders, in that order.
    /// </summary>
    public Buffer<DynamicBodyFilter> GetAllDynamicBodies(Boolean excludeCulled = false) {
      var buffer = Buffer<DynamicBodyFilter>.Alloc(152);
      var flags = EntityFlags.Active | EntityFlags.DestroyPending | (excludeCulled ? EntityFlags.Culled : 0);
      for (Int32 i = 0; i < Player.MAX_COUNT; ++i) {
        var ptr = _entities->Player(i);
        if ((ptr->_entity._flags & flags) == EntityFlags.Active) buffer.Add(new DynamicBodyFilter { Entity = &ptr->_entity, DynamicBody = &ptr->DynamicBody });
      }
      for (Int32 i = 0; i < DestructionPiece.MAX_COUNT; ++i) {
        var ptr = _entities->DestructionPiece(i);
        if ((ptr->_entity._flags & flags) == EntityFlags.Active) buffer.Add(new DynamicBodyFilter { Entity = &ptr->_entity, DynamicBody = &ptr->DynamicBody });
      }
      for (Int32 i = 0; i < Icicle.MAX_COUNT; ++i) {
        var ptr = _entities->Icicle(i);
        if ((ptr->_entity._flags & flags) == EntityFlags.Active) buffer.Add(new DynamicBodyFilter { Entity = &ptr->_entity, DynamicBody = &ptr->DynamicBody });
      }
      for (Int32 i = 0; i < Flyer.MAX_COUNT; ++i) {
        var ptr = _entities->Flyer(i);
        if ((ptr->_entity._flags & flags) == EntityFlags.Active) buffer.Add(new DynamicBodyFilter { Entity = &ptr->_entity, DynamicBody = &ptr->DynamicBody });
      }
      for (Int32 i = 0; i < Jumper.MAX_COUNT; ++i) {
        var ptr = _entities->Jumper(i);
        if ((ptr->_entity._flags & flags) == EntityFlags.Active) buffer.Add(new DynamicBodyFilter { Entity = &ptr->_entity, DynamicBody = &ptr->DynamicBody });
      }
      for (Int32 i = 0; i < Bomb.MAX_COUNT; ++i) {
        var ptr = _entities->Bomb(i);
        if ((ptr->_entity._flags & flags) == EntityFlags.Active) buffer.Add(new DynamicBodyFilter { Entity = &ptr->_entity, DynamicBody = &ptr->DynamicBody });
      }
      for (Int32 i = 0; i < Walker.MAX_COUNT; ++i) {
        var ptr = _entities->Walker(i);
        if ((ptr->_entity._flags & flags) == EntityFlags.Active) buffer.Add(new DynamicBodyFilter { Entity = &ptr->_entity, DynamicBody = &ptr->DynamicBody });
      }
      for (Int32 i = 0; i < SpecialLevelCollider.MAX_COUNT; ++i) {
        var ptr = _entities->SpecialLevelCollider(i);
        if ((ptr->_entity._flags & flags) == EntityFlags.Active) buffer.Add(new DynamicBodyFilter { Entity = &ptr->_entity, DynamicBody = &ptr->DynamicBody });
      }
      for (Int32 i = 0; i < MovingPlatformCollider.MAX_COUNT; ++i) {
        var ptr = _entities->MovingPlatformCollider(i);
        if ((ptr->_entity._flags & flags) == EntityFlags.Active) buffer.Add(new DynamicBodyFilter { Entity = &ptr->_entity, DynamicBody = &ptr->DynamicBody });
      }
      return buffer;
    }

    /// <summary>
    /// Each signal goes to the enabled systems that implement it, in system order.
    /// </summary>
    public partial class FrameSignals {
      /// <summary>
      /// The enable bit is read per system on each iteration. A handler that disables a later
      /// system in the list therefore stops it from receiving this same signal.
      /// </summary>
      public void OnPlayerCreated(Player* entity) {
        foreach (var system in _f._ISignalOnPlayerCreatedSystems) if (_f.SystemIsEnabled(system.RuntimeIndex)) system.OnPlayerCreated(_f, entity);
      }

      public void OnPlayerDestroy(Player* entity) {
        // Raised from DestroyEntityInternal only when the queued ref's version matches the slot,
        // so a handler never receives a player whose slot has been reused.
        foreach (var system in _f._ISignalOnPlayerDestroySystems) if (_f.SystemIsEnabled(system.RuntimeIndex)) system.OnPlayerDestroy(_f, entity);
      }

      public void OnBulletCreated(Bullet* entity) {
        // Handlers receive the bullet after its slot is zeroed and claimed, before CreateBullet
        // returns it to its caller.
        foreach (var system in _f._ISignalOnBulletCreatedSystems) if (_f.SystemIsEnabled(system.RuntimeIndex)) system.OnBulletCreated(_f, entity);
      }

      public void OnBulletDestroy(Bullet* entity) {
        // Runs before the generic OnEntityDestroy for the same bullet.
        foreach (var system in _f._ISignalOnBulletDestroySystems) if (_f.SystemIsEnabled(system.RuntimeIndex)) system.OnBulletDestroy(_f, entity);
      }

      public void OnTeleporterCreated(Teleporter* entity) {
        foreach (var system in _f._ISignalOnTeleporterCreatedSystems) if (_f.SystemIsEnabled(system.RuntimeIndex)) system.OnTeleporterCreated(_f, entity);
      }

      public void OnTeleporterDestroy(Teleporter* entity) {
        foreach (var system in _f._ISignalOnTeleporterDestroySystems) if (_f.SystemIsEnabled(system.RuntimeIndex)) system.OnTeleporterDestroy(_f, entity);
      }

      public void OnAmmunitionCrateCreated(AmmunitionCrate* entity) {
        foreach (var system in _f._ISignalOnAmmunitionCrateCreatedSystems) if (_f.SystemIsEnabled(system.RuntimeIndex)) system.OnAmmunitionCrateCreated(_f, entity);
      }

      public void OnAmmunitionCrateDestroy(AmmunitionCrate* entity) {
        foreach (var system in _f._ISignalOnAmmunitionCrateDestroySystems) if (_f.SystemIsEnabled(system.RuntimeIndex)) system.OnAmmunitionCrateDestroy(_f, entity);
      }

      public void OnDestructionPieceCreated(DestructionPiece* entity) {
        foreach (var system in _f._ISignalOnDestructionPieceCreatedSystems) if (_f.SystemIsEnabled(system.RuntimeIndex)) system.OnDestructionPieceCreated(_f, entity);
      }

      public void OnDestructionPieceDestroy(DestructionPiece* entity) {
        foreach (var system in _f._ISignalOnDestructionPieceDestroySystems) if (_f.SystemIsEnabled(system.RuntimeIndex)) system.OnDestructionPieceDestroy(_f, entity);
      }

      public void OnPlayerHitboxPartCreated(PlayerHitboxPart* entity) {
        foreach (var system in _f._ISignalOnPlayerHitboxPartCreatedSystems) if (_f.SystemIsEnabled(system.RuntimeIndex)) system.OnPlayerHitboxPartCreated(_f, entity);
      }

      public void OnPlayerHitboxPartDestroy(PlayerHitboxPart* entity) {
        foreach (var system in _f._ISignalOnPlayerHitboxPartDestroySystems) if (_f.SystemIsEnabled(system.RuntimeIndex)) system.OnPlayerHitboxPartDestroy(_f, entity);
      }

      public void OnBulletRippleCreated(BulletRipple* entity) {
        foreach (var system in _f._ISignalOnBulletRippleCreatedSystems) if (_f.SystemIsEnabled(system.RuntimeIndex)) system.OnBulletRippleCreated(_f, entity);
      }

      public void OnBulletRippleDestroy(BulletRipple* entity) {
        foreach (var system in _f._ISignalOnBulletRippleDestroySystems) if (_f.SystemIsEnabled(system.RuntimeIndex)) system.OnBulletRippleDestroy(_f, entity);
      }

      public void OnSlowmotionSoundEffectCreated(SlowmotionSoundEffect* entity) {
        foreach (var system in _f._ISignalOnSlowmotionSoundEffectCreatedSystems) if (_f.SystemIsEnabled(system.RuntimeIndex)) system.OnSlowmotionSoundEffectCreated(_f, entity);
      }

      public void OnSlowmotionSoundEffectDestroy(SlowmotionSoundEffect* entity) {
        foreach (var system in _f._ISignalOnSlowmotionSoundEffectDestroySystems) if (_f.SystemIsEnabled(system.RuntimeIndex)) system.OnSlowmotionSoundEffectDestroy(_f, entity);
      }

      public void OnSlowmotionParticleEffectCreated(SlowmotionParticleEffect* entity) {
        foreach (var system in _f._ISignalOnSlowmotionParticleEffectCreatedSystems) if (_f.SystemIsEnabled(system.RuntimeIndex)) system.OnSlowmotionParticleEffectCreated(_f, entity);
      }

      public void OnSlowmotionParticleEffectDestroy(SlowmotionParticleEffect* entity) {
        foreach (var system in _f._ISignalOnSlowmotionParticleEffectDestroySystems) if (_f.SystemIsEnabled(system.RuntimeIndex)) system.OnSlowmotionParticleEffectDestroy(_f, entity);
      }

      public void OnDecoilCreated(Decoil* entity) {
        foreach (var system in _f._ISignalOnDecoilCreatedSystems) if (_f.SystemIsEnabled(system.RuntimeIndex)) system.OnDecoilCreated(_f, entity);
      }

      public void OnDecoilDestroy(Decoil* entity) {
        foreach (var system in _f._ISignalOnDecoilDestroySystems) if (_f.SystemIsEnabled(system.RuntimeIndex)) system.OnDecoilDestroy(_f, entity);
      }

      public void OnIcicleCreated(Icicle* entity) {
        foreach (var system in _f._ISignalOnIcicleCreatedSystems) if (_f.SystemIsEnabled(system.RuntimeIndex)) system.OnIcicleCreated(_f, entity);
      }

      public void OnIcicleDestroy(Icicle* entity) {
        foreach (var system in _f._ISignalOnIcicleDestroySystems) if (_f.SystemIsEnabled(system.RuntimeIndex)) system.OnIcicleDestroy(_f, entity);
      }

      public void OnFlyerCreated(Flyer* entity) {
        foreach (var system in _f._ISignalOnFlyerCreatedSystems) if (_f.SystemIsEnabled(system.RuntimeIndex)) system.OnFlyerCreated(_f, entity);
      }

      public void OnFlyerDestroy(Flyer* entity) {
        foreach (var system in _f._ISignalOnFlyerDestroySystems) if (_f.SystemIsEnabled(system.RuntimeIndex)) system.OnFlyerDestroy(_f, entity);
      }

      public void OnJumperCreated(Jumper* entity) {
        foreach (var system in _f._ISignalOnJumperCreatedSystems) if (_f.SystemIsEnabled(system.RuntimeIndex)) system.OnJumperCreated(_f, entity);
      }

      public void OnJumperDestroy(Jumper* entity) {
        foreach (var system in _f._ISignalOnJumperDestroySystems) if (_f.SystemIsEnabled(system.RuntimeIndex)) system.OnJumperDestroy(_f, entity);
      }

      public void OnBombCreated(Bomb* entity) {
        foreach (var system in _f._ISignalOnBombCreatedSystems) if (_f.SystemIsEnabled(system.RuntimeIndex)) system.OnBombCreated(_f, entity);
      }

      public void OnBombDestroy(Bomb* entity) {
        foreach (var system in _f._ISignalOnBombDestroySystems) if (_f.SystemIsEnabled(system.RuntimeIndex)) system.OnBombDestroy(_f, entity);
      }

      public void OnWalkerCreated(Walker* entity) {
        foreach (var system in _f._ISignalOnWalkerCreatedSystems) if (_f.SystemIsEnabled(system.RuntimeIndex)) system.OnWalkerCreated(_f, entity);
      }

      public void OnWalkerDestroy(Walker* entity) {
        foreach (var system in _f._ISignalOnWalkerDestroySystems) if (_f.SystemIsEnabled(system.RuntimeIndex)) system.OnWalkerDestroy(_f, entity);
      }

      public void OnEnemySpawnerCreated(EnemySpawner* entity) {
        foreach (var system in _f._ISignalOnEnemySpawnerCreatedSystems) if (_f.SystemIsEnabled(system.RuntimeIndex)) system.OnEnemySpawnerCreated(_f, entity);
      }

      public void OnEnemySpawnerDestroy(EnemySpawner* entity) {
        foreach (var system in _f._ISignalOnEnemySpawnerDestroySystems) if (_f.SystemIsEnabled(system.RuntimeIndex)) system.OnEnemySpawnerDestroy(_f, entity);
      }

      public void OnSpecialLevelColliderCreated(SpecialLevelCollider* entity) {
        // Carries the typed pointer so handlers can reach SpecialLevelCollider components
        // directly, without casting from Entity.
        foreach (var system in _f._ISignalOnSpecialLevelColliderCreatedSystems) if (_f.SystemIsEnabled(system.RuntimeIndex)) system.OnSpecialLevelColliderCreated(_f, entity);
      }

      public void OnSpecialLevelColliderDestroy(SpecialLevelCollider* entity) {
        foreach (var system in _f._ISignalOnSpecialLevelColliderDestroySystems) if (_f.SystemIsEnabled(system.RuntimeIndex)) system.OnSpecialLevelColliderDestroy(_f, entity);
      }

      public void OnMovingPlatformCreated(MovingPlatform* entity) {
        foreach (var system in _f._ISignalOnMovingPlatformCreatedSystems) if (_f.SystemIsEnabled(system.RuntimeIndex)) system.OnMovingPlatformCreated(_f, entity);
      }

      public void OnMovingPlatformDestroy(MovingPlatform* entity) {
        foreach (var system in _f._ISignalOnMovingPlatformDestroySystems) if (_f.SystemIsEnabled(system.RuntimeIndex)) system.OnMovingPlatformDestroy(_f, entity);
      }

      public void OnMovingPlatformColliderCreated(MovingPlatformCollider* entity) {
        foreach (var system in _f._ISignalOnMovingPlatformColliderCreatedSystems) if (_f.SystemIsEnabled(system.RuntimeIndex)) system.OnMovingPlatformColliderCreated(_f, entity);
      }

      public void OnMovingPlatformColliderDestroy(MovingPlatformCollider* entity) {
        foreach (var system in _f._ISignalOnMovingPlatformColliderDestroySystems) if (_f.SystemIsEnabled(system.RuntimeIndex)) system.OnMovingPlatformColliderDestroy(_f, entity);
      }

      public void OnEntityCreated(Entity* entity) {
        // Raised by every Create method after its typed signal, with a pointer to the entity
        // header embedded in the typed struct.
        foreach (var system in _f._ISignalOnEntityCreateSystems) if (_f.SystemIsEnabled(system.RuntimeIndex)) system.OnEntityCreated(_f, entity);
      }

      public void OnEntityDestroy(Entity* entity) {
        // Raised by DestroyEntityInternal after the typed destroy signal and before EntityDestroy
        // frees the slot.
        foreach (var system in _f._ISignalOnEntityDestroySystems) if (_f.SystemIsEnabled(system.RuntimeIndex)) system.OnEntityDestroy(_f, entity);
      }

      public void OnPlayerDataSet(PlayerRef player) {
        // Carries a PlayerRef rather than an entity pointer, and it is dispatched through the
        // array built in the constructor.
        foreach (var system in _f._ISignalOnPlayerDataSet) if (_f.SystemIsEnabled(system.RuntimeIndex)) system.OnPlayerDataSet(_f, player);
      }

      public void OnCollisionStatic(StaticCollisionInfo info) {
        // Receives the contact info by value, so a handler that changes its copy does not affect
        // the info passed to later systems.
        foreach (var system in _f._ISignalOnCollisionStaticSystems) if (_f.SystemIsEnabled(system.RuntimeIndex)) system.OnCollisionStatic(_f, info);
      }

      public void OnTriggerStatic(StaticCollisionInfo info) {
        foreach (var system in _f._ISignalOnTriggerStaticSystems) if (_f.SystemIsEnabled(system.RuntimeIndex)) system.OnTriggerStatic(_f, info);
      }

      public void OnCollisionStaticPlayer(Player* player, StaticCollisionInfo info) {
        // Raised from OnStaticContact only after the generic OnCollisionStatic has finished for
        // all systems.
        foreach (var system in _f._ISignalOnCollisionStaticPlayerSystems) if (_f.SystemIsEnabled(system.RuntimeIndex)) system.OnCollisionStaticPlayer(_f, player, info);
      }

      public void OnTriggerStaticPlayer(Player* player, StaticCollisionInfo info) {
        foreach (var system in _f._ISignalOnTriggerStaticPlayerSystems) if (_f.SystemIsEnabled(system.RuntimeIndex)) system.OnTriggerStaticPlayer(_f, player, info);
      }

      public void OnCollisionStaticBomb(Bomb* bomb, StaticCollisionInfo info) {
        // The bomb pointer is the same entity as info.Entity, cast to its full type.
        foreach (var system in _f._ISignalOnCollisionStaticBombSystems) if (_f.SystemIsEnabled(system.RuntimeIndex)) system.OnCollisionStaticBomb(_f, bomb, info);
      }

      public void OnTriggerStaticBomb(Bomb* bomb, StaticCollisionInfo info) {
        foreach (var system in _f._ISignalOnTriggerStaticBombSystems) if (_f.SystemIsEnabled(system.RuntimeIndex)) system.OnTriggerStaticBomb(_f, bomb, info);
      }

      /// <summary>
      /// Raised by the physics step for an entity touching a static collider.
      /// </summary>
      public void OnStaticContact(StaticCollisionInfo info, Boolean trigger) {
        // The generic trigger or collision signal always runs first, whatever the entity's type.
        if (trigger) {
          OnTriggerStatic(info);
        } else {
          OnCollisionStatic(info);
        }
        // info.Entity is dereferenced to read its type, so it must not be null. Only players and
        // bombs get a typed follow-up: a bomb's trigger contact raises OnTriggerStatic and then
        // OnTriggerStaticBomb, while a walker gets only the generic signal.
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
