/*
 * Holds the state of one simulation step and the operations on it. Globals and a fixed block of
 * entity slots live in native memory; every entity kind gets typed lookup, existence, destroy and
 * iteration members. Handles carry an index and a version, and a lookup succeeds only while the
 * slot is active, not pending destruction, and still at the handle's version. Events raised
 * through FrameEvents are pushed onto a linked list that Reset releases. Player data comes from
 * raw RPC bytes. The frame can be culled, serialized into three byte blocks, checksummed and
 * copied. AllocGen must run before InitGen. PreSimulatePrepare and PostSimulateCleanup bracket
 * each step.
 */
namespace Quantum {
  using System;
  using System.Linq;
  using System.Runtime.InteropServices;
  using System.Collections.Generic;
  using Photon.Deterministic;
  using Quantum.Core;

  [DebugBuild]
    public unsafe partial class Frame : FrameBase, IFrameInternal {
    public partial class FrameSignals {
      /// <summary>
      /// The owning frame, set once by the constructor, through which the signal methods reach
      /// frame state.
      /// </summary>
      Frame _f;
      public FrameSignals(Frame f) {
        _f = f;
      }
    }
    
    /// <summary>
    /// Each raise method takes an event object from its type's pool, copies the arguments into that
    /// event's fields, and pushes it onto the owning frame's event list with AddEvent. Nothing is
    /// dispatched here; the list stays on the frame until Reset releases it.
    /// </summary>
    public class FrameEvents {
      /// <summary>
      /// Equals the number of raise methods in this class: eighteen, from OnPlayerDied through
      /// OnNewChatEntry.
      /// </summary>
      public const Int32 EVENT_TYPE_COUNT = 18;
      public void  OnPlayerDied(EntityRef Player)
      {
        // Pooled allocation. The event goes back to its pool only when Reset walks the frame's
        // list and calls Release on it.
        var evnt = EventPool<EventOnPlayerDied>.Alloc();
        evnt._Player = Player;
        // AddEvent links the event in front of the current head, so the list runs newest first.
        _f.AddEvent(evnt);
      }
      /// <summary>
      /// Carries a sound asset reference and a 2D position. The position is copied into the event
      /// by value.
      /// </summary>
      public void  PlaySoundEffect(AssetRefSoundEffect SoundEffect, FPVector2 Position)
      {
        var evnt = EventPool<EventPlaySoundEffect>.Alloc();
        evnt._SoundEffect = SoundEffect;
        evnt._Position = Position;
        _f.AddEvent(evnt);
      }
      /// <summary>
      /// Same payload as PlaySoundEffect, but allocated from its own pool and event type, so
      /// consumers can tell the two apart.
      /// </summary>
      public void  PlaySoundEffectSynced(AssetRefSoundEffect SoundEffect, FPVector2 Position)
      {
        var evnt = EventPool<EventPlaySoundEffectSynced>.Alloc();
        evnt._SoundEffect = SoundEffect;
        evnt._Position = Position;
        _f.AddEvent(evnt);
      }
      public void  OnPlayerSpawned(EntityRef Player)
      {
        var evnt = EventPool<EventOnPlayerSpawned>.Alloc();
        evnt._Player = Player;
        _f.AddEvent(evnt);
      }
      public void  ShowIngameMessage(EIngameMessage Message, Int32 TeamID)
      {
        var evnt = EventPool<EventShowIngameMessage>.Alloc();
        evnt._Message = Message;
        evnt._TeamID = TeamID;
        _f.AddEvent(evnt);
      }
      /// <summary>
      /// Carries five integers that are copied in parameter order into the event's matching fields.
      /// </summary>
      public void  OnPlayerJoined(Int32 RoomIndex, Int32 DeviceIndex, Int32 BaseSkinID, Int32 SubskinID, Int32 TeamID)
      {
        var evnt = EventPool<EventOnPlayerJoined>.Alloc();
        evnt._RoomIndex = RoomIndex;
        evnt._DeviceIndex = DeviceIndex;
        evnt._BaseSkinID = BaseSkinID;
        evnt._SubskinID = SubskinID;
        evnt._TeamID = TeamID;
        _f.AddEvent(evnt);
      }
      public void  OnGameStateChange(EGameState GameState)
      {
        var evnt = EventPool<EventOnGameStateChange>.Alloc();
        evnt._GameState = GameState;
        _f.AddEvent(evnt);
      }
      /// <summary>
      /// The event has no payload, so it is pushed right after allocation.
      /// </summary>
      public void  StartGame()
      {
        var evnt = EventPool<EventStartGame>.Alloc();
        _f.AddEvent(evnt);
      }
      /// <summary>
      /// RoundEndData is copied into the event in one assignment.
      /// </summary>
      public void  RoundEnd(RoundEndData RoundEndData)
      {
        var evnt = EventPool<EventRoundEnd>.Alloc();
        evnt._RoundEndData = RoundEndData;
        _f.AddEvent(evnt);
      }
      public void  RoundExit(EndScreenAction Action)
      {
        var evnt = EventPool<EventRoundExit>.Alloc();
        evnt._Action = Action;
        _f.AddEvent(evnt);
      }
      /// <summary>
      /// Both end-screen actions travel in one event, so a consumer receives them together.
      /// </summary>
      public void  ShowRoundExitActions(EndScreenAction Left, EndScreenAction Right)
      {
        var evnt = EventPool<EventShowRoundExitActions>.Alloc();
        evnt._Left = Left;
        evnt._Right = Right;
        _f.AddEvent(evnt);
      }
      public void  Pause(PauseType Type)
      {
        var evnt = EventPool<EventPause>.Alloc();
        evnt._Type = Type;
        _f.AddEvent(evnt);
      }
      /// <summary>
      /// Stores the success flag together with the room id it applies to.
      /// </summary>
      public void  OnCharacterSelelectedFinished(bool Success, Int32 RoomID)
      {
        var evnt = EventPool<EventOnCharacterSelelectedFinished>.Alloc();
        evnt._Success = Success;
        evnt._RoomID = RoomID;
        _f.AddEvent(evnt);
      }
      /// <summary>
      /// The 64-bit id is stored unchanged in the event.
      /// </summary>
      public void  OnFrameCalculated(UInt64 EventID)
      {
        var evnt = EventPool<EventOnFrameCalculated>.Alloc();
        evnt._EventID = EventID;
        _f.AddEvent(evnt);
      }
      public void  OnCharacterSelectionConnected(Int32 RoomID, Int32 PlayerID, PlayerName PlayerName)
      {
        var evnt = EventPool<EventOnCharacterSelectionConnected>.Alloc();
        evnt._RoomID = RoomID;
        evnt._PlayerID = PlayerID;
        evnt._PlayerName = PlayerName;
        _f.AddEvent(evnt);
      }
      /// <summary>
      /// The increment is a deterministic fixed-point FP value, not a float.
      /// </summary>
      public void  IncreaseStat(StatType Stat, PlayerRef Player, FP Increment)
      {
        var evnt = EventPool<EventIncreaseStat>.Alloc();
        evnt._Stat = Stat;
        evnt._Player = Player;
        evnt._Increment = Increment;
        _f.AddEvent(evnt);
      }
      public void  SetAchievement(AchievementType Type, PlayerRef Player)
      {
        var evnt = EventPool<EventSetAchievement>.Alloc();
        evnt._Type = Type;
        evnt._Player = Player;
        _f.AddEvent(evnt);
      }
      public void  OnNewChatEntry(ChatType Type, PlayerRef Player)
      {
        var evnt = EventPool<EventOnNewChatEntry>.Alloc();
        evnt._Type = Type;
        evnt._Player = Player;
        _f.AddEvent(evnt);
      }
      /// <summary>
      /// Owning frame. AddEvent is private to Frame, and this nested class can still call it
      /// through this reference.
      /// </summary>
      Frame _f;
      public FrameEvents(Frame f) {
        _f = f;
      }
    }
    
    /// <summary>
    /// Per-signal lists of the systems that implement each interface. InitGen fills every one of
    /// these fields with BuildSignalsArray, so each list keeps the order of _systems.
    /// </summary>
    ISignalOnPlayerCreated[]                    _ISignalOnPlayerCreatedSystems;
    ISignalOnPlayerDestroy[]                    _ISignalOnPlayerDestroySystems;
    ISignalOnBulletCreated[]                    _ISignalOnBulletCreatedSystems;
    ISignalOnBulletDestroy[]                    _ISignalOnBulletDestroySystems;
    ISignalOnTeleporterCreated[]                _ISignalOnTeleporterCreatedSystems;
    ISignalOnTeleporterDestroy[]                _ISignalOnTeleporterDestroySystems;
    ISignalOnAmmunitionCrateCreated[]           _ISignalOnAmmunitionCrateCreatedSystems;
    ISignalOnAmmunitionCrateDestroy[]           _ISignalOnAmmunitionCrateDestroySystems;
    ISignalOnDestructionPieceCreated[]          _ISignalOnDestructionPieceCreatedSystems;
    ISignalOnDestructionPieceDestroy[]          _ISignalOnDestructionPieceDestroySystems;
    ISignalOnPlayerHitboxPartCreated[]          _ISignalOnPlayerHitboxPartCreatedSystems;
    ISignalOnPlayerHitboxPartDestroy[]          _ISignalOnPlayerHitboxPartDestroySystems;
    ISignalOnBulletRippleCreated[]              _ISignalOnBulletRippleCreatedSystems;
    ISignalOnBulletRippleDestroy[]              _ISignalOnBulletRippleDestroySystems;
    ISignalOnSlowmotionSoundEffectCreated[]     _ISignalOnSlowmotionSoundEffectCreatedSystems;
    ISignalOnSlowmotionSoundEffectDestroy[]     _ISignalOnSlowmotionSoundEffectDestroySystems;
    ISignalOnSlowmotionParticleEffectCreated[]  _ISignalOnSlowmotionParticleEffectCreatedSystems;
    ISignalOnSlowmotionParticleEffectDestroy[]  _ISignalOnSlowmotionParticleEffectDestroySystems;
    ISignalOnDecoilCreated[]                    _ISignalOnDecoilCreatedSystems;
    ISignalOnDecoilDestroy[]                    _ISignalOnDecoilDestroySystems;
    ISignalOnIcicleCreated[]                    _ISignalOnIcicleCreatedSystems;
    ISignalOnIcicleDestroy[]                    _ISignalOnIcicleDestroySystems;
    ISignalOnFlyerCreated[]                     _ISignalOnFlyerCreatedSystems;
    ISignalOnFlyerDestroy[]                     _ISignalOnFlyerDestroySystems;
    ISignalOnJumperCreated[]                    _ISignalOnJumperCreatedSystems;
    ISignalOnJumperDestroy[]                    _ISignalOnJumperDestroySystems;
    ISignalOnBombCreated[]                      _ISignalOnBombCreatedSystems;
    ISignalOnBombDestroy[]                      _ISignalOnBombDestroySystems;
    ISignalOnWalkerCreated[]                    _ISignalOnWalkerCreatedSystems;
    ISignalOnWalkerDestroy[]                    _ISignalOnWalkerDestroySystems;
    ISignalOnEnemySpawnerCreated[]              _ISignalOnEnemySpawnerCreatedSystems;
    ISignalOnEnemySpawnerDestroy[]              _ISignalOnEnemySpawnerDestroySystems;
    ISignalOnSpecialLevelColliderCreated[]      _ISignalOnSpecialLevelColliderCreatedSystems;
    ISignalOnSpecialLevelColliderDestroy[]      _ISignalOnSpecialLevelColliderDestroySystems;
    ISignalOnMovingPlatformCreated[]            _ISignalOnMovingPlatformCreatedSystems;
    ISignalOnMovingPlatformDestroy[]            _ISignalOnMovingPlatformDestroySystems;
    ISignalOnMovingPlatformColliderCreated[]    _ISignalOnMovingPlatformColliderCreatedSystems;
    ISignalOnMovingPlatformColliderDestroy[]    _ISignalOnMovingPlatformColliderDestroySystems;
    ISignalOnCollisionStaticPlayer[]            _ISignalOnCollisionStaticPlayerSystems;
    ISignalOnTriggerStaticPlayer[]              _ISignalOnTriggerStaticPlayerSystems;
    ISignalOnCollisionStaticBomb[]              _ISignalOnCollisionStaticBombSystems;
    ISignalOnTriggerStaticBomb[]                _ISignalOnTriggerStaticBombSystems;

    /// <summary>
    /// Native block of global state, allocated and zeroed in AllocGen and released in FreeGen. It
    /// is part of the checksum, serialization and CopyFrom.
    /// </summary>
    _globals_*                                  _globals;
    /// <summary>
    /// Native block of all entity slots, stored type by type. The typed accessors index into it,
    /// and its contents are checksummed, serialized and copied like _globals.
    /// </summary>
    public _entities_*                          _entities;
    Int32                                       _simulationRate;
    FrameEvents                                 _frameEvents;
    FrameSignals                                _frameSignals;
    EventBase                                   _events;
    DynamicScene                                _scene;
    DynamicScene3D                              _scene3D;
    AnimatorUpdater                             _animator;
    NavMeshUpdater                              _navMeshUpdater;
    RuntimeConfig                               _runtimeConfig;
    SimulationConfig                            _simulationConfig;
    DeterministicSessionConfig                  _sessionConfig;
    SystemBase[]                                _systems;
    /// <summary>
    /// Entity handles waiting to be destroyed. PreSimulatePrepare clears it at the start of a step
    /// and PostSimulateCleanup drains it in FIFO order at the end.
    /// </summary>
    Queue<EntityRef>                            _destroy;
    IEntityManifoldFilter                       _entityManifoldFilter;
    ISignalOnPlayerDataSet[]                    _ISignalOnPlayerDataSet;
    ISignalOnEntityCreated[]                    _ISignalOnEntityCreateSystems;
    ISignalOnEntityDestroy[]                    _ISignalOnEntityDestroySystems;
    ISignalOnCollisionStatic[]                  _ISignalOnCollisionStaticSystems;
    ISignalOnCollisionDynamic[]                 _ISignalOnCollisionDynamicSystems;
    ISignalOnTriggerStatic[]                    _ISignalOnTriggerStaticSystems;
    ISignalOnTriggerDynamic[]                   _ISignalOnTriggerDynamicSystems;
    ISignalOnNavMeshTargetReached[]             _ISignalOnNavMeshTargetReachedSystems;
    ISignalOnNavMeshUpdateSteering[]            _ISignalOnNavMeshUpdateSteeringSystems;
    ISignalOnNavMeshUpdateAvoidance[]           _ISignalOnNavMeshUpdateAvoidanceSystems;

#region Entities

    /// <summary>
    /// Forwards to the base class Number.
    /// </summary>
    public Int32 Count { get { return Number; } }
    
    /// <summary>
    /// Dispatches on the handle's type tag, converts the handle to the typed handle, and returns
    /// the typed lookup's result as an Entity pointer. It returns null when the typed lookup
    /// rejects the handle.
    /// </summary>
    public Entity* GetEntity(EntityRef entity_ref)
    {
      switch (entity_ref._type)
      {
        case EntityTypes.Player:                return (Entity*)GetPlayer((EntityRefPlayer)entity_ref);
        case EntityTypes.Bullet:                return (Entity*)GetBullet((EntityRefBullet)entity_ref);
        case EntityTypes.Teleporter:            return (Entity*)GetTeleporter((EntityRefTeleporter)entity_ref);
        case EntityTypes.AmmunitionCrate:       return (Entity*)GetAmmunitionCrate((EntityRefAmmunitionCrate)entity_ref);
        case EntityTypes.DestructionPiece:      return (Entity*)GetDestructionPiece((EntityRefDestructionPiece)entity_ref);
        case EntityTypes.PlayerHitboxPart:      return (Entity*)GetPlayerHitboxPart((EntityRefPlayerHitboxPart)entity_ref);
        case EntityTypes.BulletRipple:          return (Entity*)GetBulletRipple((EntityRefBulletRipple)entity_ref);
        case EntityTypes.SlowmotionSoundEffect: return (Entity*)GetSlowmotionSoundEffect((EntityRefSlowmotionSoundEffect)entity_ref);
        case EntityTypes.SlowmotionParticleEffect: return (Entity*)GetSlowmotionParticleEffect((EntityRefSlowmotionParticleEffect)entity_ref);
        case EntityTypes.Decoil:                return (Entity*)GetDecoil((EntityRefDecoil)entity_ref);
        case EntityTypes.Icicle:                return (Entity*)GetIcicle((EntityRefIcicle)entity_ref);
        case EntityTypes.Flyer:                 return (Entity*)GetFlyer((EntityRefFlyer)entity_ref);
        case EntityTypes.Jumper:                return (Entity*)GetJumper((EntityRefJumper)entity_ref);
        case EntityTypes.Bomb:                  return (Entity*)GetBomb((EntityRefBomb)entity_ref);
        case EntityTypes.Walker:                return (Entity*)GetWalker((EntityRefWalker)entity_ref);
        case EntityTypes.EnemySpawner:          return (Entity*)GetEnemySpawner((EntityRefEnemySpawner)entity_ref);
        case EntityTypes.SpecialLevelCollider:  return (Entity*)GetSpecialLevelCollider((EntityRefSpecialLevelCollider)entity_ref);
        case EntityTypes.MovingPlatform:        return (Entity*)GetMovingPlatform((EntityRefMovingPlatform)entity_ref);
        case EntityTypes.MovingPlatformCollider: return (Entity*)GetMovingPlatformCollider((EntityRefMovingPlatformCollider)entity_ref);
      }
      // Reached for any type tag not listed in the switch.
      return null;
    }
    
    /// <summary>
    /// The lookup result, including null for a stale or unknown handle, goes straight to the
    /// pointer overload of DestroyEntity.
    /// </summary>
    public void DestroyEntity(EntityRef entity_ref)
    {
      DestroyEntity(GetEntity(entity_ref));
    }
    

#endregion


#region Player

    /// <summary>
    /// True only when GetPlayer accepts the handle, so a player already marked DestroyPending
    /// counts as absent.
    /// </summary>
    public Boolean PlayerExists(EntityRefPlayer entity_ref)
    {
      return (GetPlayer(entity_ref) != null);
    }
    
    /// <summary>
    /// A stale handle gives null here, and that null goes straight to the pointer overload.
    /// </summary>
    public void DestroyPlayer(EntityRefPlayer entity_ref)
    {
      DestroyPlayer(GetPlayer(entity_ref));
    }
    
    /// <summary>
    /// The handle's index picks one of the 5 player slots stamped by InitGen. The flag mask
    /// requires Active set and DestroyPending clear. The version must match, which rejects handles
    /// from earlier lives of the slot. Example: a handle taken at version 2, after EntityDestroy
    /// bumps the slot to 3, returns null.
    /// </summary>
    public Player* GetPlayer(EntityRefPlayer entity_ref)
    {
      Player* ptr = _entities->Player(entity_ref._index);
      if ((ptr->_entity._flags & (EntityFlags.Active | EntityFlags.DestroyPending)) == EntityFlags.Active &&
          ptr->_entity._ref._version == entity_ref._version)
      {
        return ptr;
      }
      return null;
    }
    
    /// <summary>
    /// The mask always covers Active and DestroyPending. When excludeCulled is true, Culled is
    /// added so the iterator can test it too. The iterator starts at slot 0 of the player array.
    /// </summary>
    public PlayerIterator GetAllPlayers(Boolean excludeCulled = false)
    {
      var flags = EntityFlags.Active | EntityFlags.DestroyPending | (excludeCulled ? EntityFlags.Culled : 0);
      return new PlayerIterator(_entities->Player(0), flags);
    }
    
    

#endregion


#region Bullet

    /// <summary>
    /// Same acceptance rules as GetBullet: active, not pending destruction, and at the same
    /// version.
    /// </summary>
    public Boolean BulletExists(EntityRefBullet entity_ref)
    {
      return (GetBullet(entity_ref) != null);
    }
    
    public void DestroyBullet(EntityRefBullet entity_ref)
    {
      DestroyBullet(GetBullet(entity_ref));
    }
    
    /// <summary>
    /// Indexes the 50 bullet slots that InitGen stamps. A slot whose version moved on since the
    /// handle was taken yields null.
    /// </summary>
    public Bullet* GetBullet(EntityRefBullet entity_ref)
    {
      Bullet* ptr = _entities->Bullet(entity_ref._index);
      if ((ptr->_entity._flags & (EntityFlags.Active | EntityFlags.DestroyPending)) == EntityFlags.Active &&
          ptr->_entity._ref._version == entity_ref._version)
      {
        return ptr;
      }
      return null;
    }
    
    /// <summary>
    /// Starts at bullet slot 0. Culled joins the mask only when excludeCulled is true.
    /// </summary>
    public BulletIterator GetAllBullets(Boolean excludeCulled = false)
    {
      var flags = EntityFlags.Active | EntityFlags.DestroyPending | (excludeCulled ? EntityFlags.Culled : 0);
      return new BulletIterator(_entities->Bullet(0), flags);
    }
    
    

#endregion


#region Teleporter

    public Boolean TeleporterExists(EntityRefTeleporter entity_ref)
    {
      return (GetTeleporter(entity_ref) != null);
    }
    
    public void DestroyTeleporter(EntityRefTeleporter entity_ref)
    {
      DestroyTeleporter(GetTeleporter(entity_ref));
    }
    
    /// <summary>
    /// Teleporters have 2 slots, per InitGen. The index and version come from the handle.
    /// </summary>
    public Teleporter* GetTeleporter(EntityRefTeleporter entity_ref)
    {
      Teleporter* ptr = _entities->Teleporter(entity_ref._index);
      if ((ptr->_entity._flags & (EntityFlags.Active | EntityFlags.DestroyPending)) == EntityFlags.Active &&
          ptr->_entity._ref._version == entity_ref._version)
      {
        return ptr;
      }
      return null;
    }
    
    /// <summary>
    /// The iterator receives the first teleporter slot and the combined flag mask.
    /// </summary>
    public TeleporterIterator GetAllTeleporters(Boolean excludeCulled = false)
    {
      var flags = EntityFlags.Active | EntityFlags.DestroyPending | (excludeCulled ? EntityFlags.Culled : 0);
      return new TeleporterIterator(_entities->Teleporter(0), flags);
    }
    
    

#endregion


#region AmmunitionCrate

    public Boolean AmmunitionCrateExists(EntityRefAmmunitionCrate entity_ref)
    {
      return (GetAmmunitionCrate(entity_ref) != null);
    }
    
    public void DestroyAmmunitionCrate(EntityRefAmmunitionCrate entity_ref)
    {
      DestroyAmmunitionCrate(GetAmmunitionCrate(entity_ref));
    }
    
    /// <summary>
    /// Looks up one of 4 crate slots. DestroyPending alone is enough to hide a crate that is
    /// otherwise active.
    /// </summary>
    public AmmunitionCrate* GetAmmunitionCrate(EntityRefAmmunitionCrate entity_ref)
    {
      AmmunitionCrate* ptr = _entities->AmmunitionCrate(entity_ref._index);
      if ((ptr->_entity._flags & (EntityFlags.Active | EntityFlags.DestroyPending)) == EntityFlags.Active &&
          ptr->_entity._ref._version == entity_ref._version)
      {
        return ptr;
      }
      return null;
    }
    
    /// <summary>
    /// Culled is added to the mask only when excludeCulled is set.
    /// </summary>
    public AmmunitionCrateIterator GetAllAmmunitionCrates(Boolean excludeCulled = false)
    {
      var flags = EntityFlags.Active | EntityFlags.DestroyPending | (excludeCulled ? EntityFlags.Culled : 0);
      return new AmmunitionCrateIterator(_entities->AmmunitionCrate(0), flags);
    }
    
    

#endregion


#region DestructionPiece

    public Boolean DestructionPieceExists(EntityRefDestructionPiece entity_ref)
    {
      return (GetDestructionPiece(entity_ref) != null);
    }
    
    public void DestroyDestructionPiece(EntityRefDestructionPiece entity_ref)
    {
      DestroyDestructionPiece(GetDestructionPiece(entity_ref));
    }
    
    /// <summary>
    /// Indexes 56 slots, the same count InitGen gives PlayerHitboxPart.
    /// </summary>
    public DestructionPiece* GetDestructionPiece(EntityRefDestructionPiece entity_ref)
    {
      DestructionPiece* ptr = _entities->DestructionPiece(entity_ref._index);
      if ((ptr->_entity._flags & (EntityFlags.Active | EntityFlags.DestroyPending)) == EntityFlags.Active &&
          ptr->_entity._ref._version == entity_ref._version)
      {
        return ptr;
      }
      return null;
    }
    
    public DestructionPieceIterator GetAllDestructionPieces(Boolean excludeCulled = false)
    {
      var flags = EntityFlags.Active | EntityFlags.DestroyPending | (excludeCulled ? EntityFlags.Culled : 0);
      return new DestructionPieceIterator(_entities->DestructionPiece(0), flags);
    }
    
    

#endregion


#region PlayerHitboxPart

    /// <summary>
    /// True only when the handle still names a live, non-pending piece.
    /// </summary>
    public Boolean PlayerHitboxPartExists(EntityRefPlayerHitboxPart entity_ref)
    {
      return (GetPlayerHitboxPart(entity_ref) != null);
    }
    
    public void DestroyPlayerHitboxPart(EntityRefPlayerHitboxPart entity_ref)
    {
      DestroyPlayerHitboxPart(GetPlayerHitboxPart(entity_ref));
    }
    
    /// <summary>
    /// Same version-checked lookup over 56 hitbox part slots.
    /// </summary>
    public PlayerHitboxPart* GetPlayerHitboxPart(EntityRefPlayerHitboxPart entity_ref)
    {
      PlayerHitboxPart* ptr = _entities->PlayerHitboxPart(entity_ref._index);
      if ((ptr->_entity._flags & (EntityFlags.Active | EntityFlags.DestroyPending)) == EntityFlags.Active &&
          ptr->_entity._ref._version == entity_ref._version)
      {
        return ptr;
      }
      return null;
    }
    
    public PlayerHitboxPartIterator GetAllPlayerHitboxParts(Boolean excludeCulled = false)
    {
      var flags = EntityFlags.Active | EntityFlags.DestroyPending | (excludeCulled ? EntityFlags.Culled : 0);
      return new PlayerHitboxPartIterator(_entities->PlayerHitboxPart(0), flags);
    }
    
    

#endregion


#region BulletRipple

    public Boolean BulletRippleExists(EntityRefBulletRipple entity_ref)
    {
      return (GetBulletRipple(entity_ref) != null);
    }
    
    public void DestroyBulletRipple(EntityRefBulletRipple entity_ref)
    {
      DestroyBulletRipple(GetBulletRipple(entity_ref));
    }
    
    /// <summary>
    /// 50 ripple slots, matching the bullet count in InitGen.
    /// </summary>
    public BulletRipple* GetBulletRipple(EntityRefBulletRipple entity_ref)
    {
      BulletRipple* ptr = _entities->BulletRipple(entity_ref._index);
      if ((ptr->_entity._flags & (EntityFlags.Active | EntityFlags.DestroyPending)) == EntityFlags.Active &&
          ptr->_entity._ref._version == entity_ref._version)
      {
        return ptr;
      }
      return null;
    }
    
    public BulletRippleIterator GetAllBulletRipples(Boolean excludeCulled = false)
    {
      var flags = EntityFlags.Active | EntityFlags.DestroyPending | (excludeCulled ? EntityFlags.Culled : 0);
      return new BulletRippleIterator(_entities->BulletRipple(0), flags);
    }
    
    

#endregion


#region SlowmotionSoundEffect

    public Boolean SlowmotionSoundEffectExists(EntityRefSlowmotionSoundEffect entity_ref)
    {
      return (GetSlowmotionSoundEffect(entity_ref) != null);
    }
    
    public void DestroySlowmotionSoundEffect(EntityRefSlowmotionSoundEffect entity_ref)
    {
      DestroySlowmotionSoundEffect(GetSlowmotionSoundEffect(entity_ref));
    }
    
    /// <summary>
    /// The largest pool at 120 slots. A stale handle gives null rather than touching a reused slot.
    /// </summary>
    public SlowmotionSoundEffect* GetSlowmotionSoundEffect(EntityRefSlowmotionSoundEffect entity_ref)
    {
      SlowmotionSoundEffect* ptr = _entities->SlowmotionSoundEffect(entity_ref._index);
      if ((ptr->_entity._flags & (EntityFlags.Active | EntityFlags.DestroyPending)) == EntityFlags.Active &&
          ptr->_entity._ref._version == entity_ref._version)
      {
        return ptr;
      }
      return null;
    }
    
    public SlowmotionSoundEffectIterator GetAllSlowmotionSoundEffects(Boolean excludeCulled = false)
    {
      var flags = EntityFlags.Active | EntityFlags.DestroyPending | (excludeCulled ? EntityFlags.Culled : 0);
      return new SlowmotionSoundEffectIterator(_entities->SlowmotionSoundEffect(0), flags);
    }
    
    

#endregion


#region SlowmotionParticleEffect

    public Boolean SlowmotionParticleEffectExists(EntityRefSlowmotionParticleEffect entity_ref)
    {
      return (GetSlowmotionParticleEffect(entity_ref) != null);
    }
    
    public void DestroySlowmotionParticleEffect(EntityRefSlowmotionParticleEffect entity_ref)
    {
      DestroySlowmotionParticleEffect(GetSlowmotionParticleEffect(entity_ref));
    }
    
    /// <summary>
    /// 60 slots. The version must equal the handle's version exactly.
    /// </summary>
    public SlowmotionParticleEffect* GetSlowmotionParticleEffect(EntityRefSlowmotionParticleEffect entity_ref)
    {
      SlowmotionParticleEffect* ptr = _entities->SlowmotionParticleEffect(entity_ref._index);
      if ((ptr->_entity._flags & (EntityFlags.Active | EntityFlags.DestroyPending)) == EntityFlags.Active &&
          ptr->_entity._ref._version == entity_ref._version)
      {
        return ptr;
      }
      return null;
    }
    
    public SlowmotionParticleEffectIterator GetAllSlowmotionParticleEffects(Boolean excludeCulled = false)
    {
      var flags = EntityFlags.Active | EntityFlags.DestroyPending | (excludeCulled ? EntityFlags.Culled : 0);
      return new SlowmotionParticleEffectIterator(_entities->SlowmotionParticleEffect(0), flags);
    }
    
    

#endregion


#region Decoil

    public Boolean DecoilExists(EntityRefDecoil entity_ref)
    {
      return (GetDecoil(entity_ref) != null);
    }
    
    public void DestroyDecoil(EntityRefDecoil entity_ref)
    {
      DestroyDecoil(GetDecoil(entity_ref));
    }
    
    /// <summary>
    /// 25 slots. Flags and version are checked together before the pointer is returned.
    /// </summary>
    public Decoil* GetDecoil(EntityRefDecoil entity_ref)
    {
      Decoil* ptr = _entities->Decoil(entity_ref._index);
      if ((ptr->_entity._flags & (EntityFlags.Active | EntityFlags.DestroyPending)) == EntityFlags.Active &&
          ptr->_entity._ref._version == entity_ref._version)
      {
        return ptr;
      }
      return null;
    }
    
    public DecoilIterator GetAllDecoils(Boolean excludeCulled = false)
    {
      var flags = EntityFlags.Active | EntityFlags.DestroyPending | (excludeCulled ? EntityFlags.Culled : 0);
      return new DecoilIterator(_entities->Decoil(0), flags);
    }
    
    

#endregion


#region Icicle

    public Boolean IcicleExists(EntityRefIcicle entity_ref)
    {
      return (GetIcicle(entity_ref) != null);
    }
    
    public void DestroyIcicle(EntityRefIcicle entity_ref)
    {
      DestroyIcicle(GetIcicle(entity_ref));
    }
    
    /// <summary>
    /// 27 slots, stamped with EntityTypes.Icicle by InitGen.
    /// </summary>
    public Icicle* GetIcicle(EntityRefIcicle entity_ref)
    {
      Icicle* ptr = _entities->Icicle(entity_ref._index);
      if ((ptr->_entity._flags & (EntityFlags.Active | EntityFlags.DestroyPending)) == EntityFlags.Active &&
          ptr->_entity._ref._version == entity_ref._version)
      {
        return ptr;
      }
      return null;
    }
    
    public IcicleIterator GetAllIcicles(Boolean excludeCulled = false)
    {
      var flags = EntityFlags.Active | EntityFlags.DestroyPending | (excludeCulled ? EntityFlags.Culled : 0);
      return new IcicleIterator(_entities->Icicle(0), flags);
    }
    
    

#endregion


#region Flyer

    public Boolean FlyerExists(EntityRefFlyer entity_ref)
    {
      return (GetFlyer(entity_ref) != null);
    }
    
    public void DestroyFlyer(EntityRefFlyer entity_ref)
    {
      DestroyFlyer(GetFlyer(entity_ref));
    }
    
    /// <summary>
    /// Flyer, Jumper and Walker each have 10 slots, and each uses this same lookup rule.
    /// </summary>
    public Flyer* GetFlyer(EntityRefFlyer entity_ref)
    {
      Flyer* ptr = _entities->Flyer(entity_ref._index);
      if ((ptr->_entity._flags & (EntityFlags.Active | EntityFlags.DestroyPending)) == EntityFlags.Active &&
          ptr->_entity._ref._version == entity_ref._version)
      {
        return ptr;
      }
      return null;
    }
    
    public FlyerIterator GetAllFlyers(Boolean excludeCulled = false)
    {
      var flags = EntityFlags.Active | EntityFlags.DestroyPending | (excludeCulled ? EntityFlags.Culled : 0);
      return new FlyerIterator(_entities->Flyer(0), flags);
    }
    
    

#endregion


#region Jumper

    public Boolean JumperExists(EntityRefJumper entity_ref)
    {
      return (GetJumper(entity_ref) != null);
    }
    
    public void DestroyJumper(EntityRefJumper entity_ref)
    {
      DestroyJumper(GetJumper(entity_ref));
    }
    
    public Jumper* GetJumper(EntityRefJumper entity_ref)
    {
      Jumper* ptr = _entities->Jumper(entity_ref._index);
      if ((ptr->_entity._flags & (EntityFlags.Active | EntityFlags.DestroyPending)) == EntityFlags.Active &&
          ptr->_entity._ref._version == entity_ref._version)
      {
        return ptr;
      }
      return null;
    }
    
    public JumperIterator GetAllJumpers(Boolean excludeCulled = false)
    {
      var flags = EntityFlags.Active | EntityFlags.DestroyPending | (excludeCulled ? EntityFlags.Culled : 0);
      return new JumperIterator(_entities->Jumper(0), flags);
    }
    
    

#endregion


#region Bomb

    public Boolean BombExists(EntityRefBomb entity_ref)
    {
      return (GetBomb(entity_ref) != null);
    }
    
    public void DestroyBomb(EntityRefBomb entity_ref)
    {
      DestroyBomb(GetBomb(entity_ref));
    }
    
    /// <summary>
    /// 20 bomb slots. Null means the handle is stale, the slot is inactive, or destruction is
    /// pending.
    /// </summary>
    public Bomb* GetBomb(EntityRefBomb entity_ref)
    {
      Bomb* ptr = _entities->Bomb(entity_ref._index);
      if ((ptr->_entity._flags & (EntityFlags.Active | EntityFlags.DestroyPending)) == EntityFlags.Active &&
          ptr->_entity._ref._version == entity_ref._version)
      {
        return ptr;
      }
      return null;
    }
    
    public BombIterator GetAllBombs(Boolean excludeCulled = false)
    {
      var flags = EntityFlags.Active | EntityFlags.DestroyPending | (excludeCulled ? EntityFlags.Culled : 0);
      return new BombIterator(_entities->Bomb(0), flags);
    }
    
    

#endregion


#region Walker

    public Boolean WalkerExists(EntityRefWalker entity_ref)
    {
      return (GetWalker(entity_ref) != null);
    }
    
    public void DestroyWalker(EntityRefWalker entity_ref)
    {
      DestroyWalker(GetWalker(entity_ref));
    }
    
    public Walker* GetWalker(EntityRefWalker entity_ref)
    {
      Walker* ptr = _entities->Walker(entity_ref._index);
      if ((ptr->_entity._flags & (EntityFlags.Active | EntityFlags.DestroyPending)) == EntityFlags.Active &&
          ptr->_entity._ref._version == entity_ref._version)
      {
        return ptr;
      }
      return null;
    }
    
    public WalkerIterator GetAllWalkers(Boolean excludeCulled = false)
    {
      var flags = EntityFlags.Active | EntityFlags.DestroyPending | (excludeCulled ? EntityFlags.Culled : 0);
      return new WalkerIterator(_entities->Walker(0), flags);
    }
    
    

#endregion


#region EnemySpawner

    public Boolean EnemySpawnerExists(EntityRefEnemySpawner entity_ref)
    {
      return (GetEnemySpawner(entity_ref) != null);
    }
    
    public void DestroyEnemySpawner(EntityRefEnemySpawner entity_ref)
    {
      DestroyEnemySpawner(GetEnemySpawner(entity_ref));
    }
    
    /// <summary>
    /// 9 spawner slots, the only pool with an odd count besides Teleporter's two-slot sizing and
    /// the 5-slot pools.
    /// </summary>
    public EnemySpawner* GetEnemySpawner(EntityRefEnemySpawner entity_ref)
    {
      EnemySpawner* ptr = _entities->EnemySpawner(entity_ref._index);
      if ((ptr->_entity._flags & (EntityFlags.Active | EntityFlags.DestroyPending)) == EntityFlags.Active &&
          ptr->_entity._ref._version == entity_ref._version)
      {
        return ptr;
      }
      return null;
    }
    
    public EnemySpawnerIterator GetAllEnemySpawners(Boolean excludeCulled = false)
    {
      var flags = EntityFlags.Active | EntityFlags.DestroyPending | (excludeCulled ? EntityFlags.Culled : 0);
      return new EnemySpawnerIterator(_entities->EnemySpawner(0), flags);
    }
    
    

#endregion


#region SpecialLevelCollider

    public Boolean SpecialLevelColliderExists(EntityRefSpecialLevelCollider entity_ref)
    {
      return (GetSpecialLevelCollider(entity_ref) != null);
    }
    
    public void DestroySpecialLevelCollider(EntityRefSpecialLevelCollider entity_ref)
    {
      DestroySpecialLevelCollider(GetSpecialLevelCollider(entity_ref));
    }
    
    /// <summary>
    /// 4 slots. Same acceptance mask as every other typed lookup here.
    /// </summary>
    public SpecialLevelCollider* GetSpecialLevelCollider(EntityRefSpecialLevelCollider entity_ref)
    {
      SpecialLevelCollider* ptr = _entities->SpecialLevelCollider(entity_ref._index);
      if ((ptr->_entity._flags & (EntityFlags.Active | EntityFlags.DestroyPending)) == EntityFlags.Active &&
          ptr->_entity._ref._version == entity_ref._version)
      {
        return ptr;
      }
      return null;
    }
    
    public SpecialLevelColliderIterator GetAllSpecialLevelColliders(Boolean excludeCulled = false)
    {
      var flags = EntityFlags.Active | EntityFlags.DestroyPending | (excludeCulled ? EntityFlags.Culled : 0);
      return new SpecialLevelColliderIterator(_entities->SpecialLevelCollider(0), flags);
    }
    
    

#endregion


#region MovingPlatform

    public Boolean MovingPlatformExists(EntityRefMovingPlatform entity_ref)
    {
      return (GetMovingPlatform(entity_ref) != null);
    }
    
    public void DestroyMovingPlatform(EntityRefMovingPlatform entity_ref)
    {
      DestroyMovingPlatform(GetMovingPlatform(entity_ref));
    }
    
    /// <summary>
    /// 5 platform slots. The collider kind below has its own 10-slot pool and its own handle type.
    /// </summary>
    public MovingPlatform* GetMovingPlatform(EntityRefMovingPlatform entity_ref)
    {
      MovingPlatform* ptr = _entities->MovingPlatform(entity_ref._index);
      if ((ptr->_entity._flags & (EntityFlags.Active | EntityFlags.DestroyPending)) == EntityFlags.Active &&
          ptr->_entity._ref._version == entity_ref._version)
      {
        return ptr;
      }
      return null;
    }
    
    public MovingPlatformIterator GetAllMovingPlatforms(Boolean excludeCulled = false)
    {
      var flags = EntityFlags.Active | EntityFlags.DestroyPending | (excludeCulled ? EntityFlags.Culled : 0);
      return new MovingPlatformIterator(_entities->MovingPlatform(0), flags);
    }
    
    

#endregion


#region MovingPlatformCollider

    public Boolean MovingPlatformColliderExists(EntityRefMovingPlatformCollider entity_ref)
    {
      return (GetMovingPlatformCollider(entity_ref) != null);
    }
    
    public void DestroyMovingPlatformCollider(EntityRefMovingPlatformCollider entity_ref)
    {
      DestroyMovingPlatformCollider(GetMovingPlatformCollider(entity_ref));
    }
    
    /// <summary>
    /// 10 slots. A version mismatch means the slot was destroyed and possibly reused since the
    /// handle was taken.
    /// </summary>
    public MovingPlatformCollider* GetMovingPlatformCollider(EntityRefMovingPlatformCollider entity_ref)
    {
      MovingPlatformCollider* ptr = _entities->MovingPlatformCollider(entity_ref._index);
      if ((ptr->_entity._flags & (EntityFlags.Active | EntityFlags.DestroyPending)) == EntityFlags.Active &&
          ptr->_entity._ref._version == entity_ref._version)
      {
        return ptr;
      }
      return null;
    }
    
    public MovingPlatformColliderIterator GetAllMovingPlatformColliders(Boolean excludeCulled = false)
    {
      var flags = EntityFlags.Active | EntityFlags.DestroyPending | (excludeCulled ? EntityFlags.Culled : 0);
      return new MovingPlatformColliderIterator(_entities->MovingPlatformCollider(0), flags);
    }
    
    

#endregion


#region Views Getters

    /// <summary>
    /// The capacity 533 equals the sum of all entity slot counts stamped in InitGen:
    /// 5+50+2+4+56+56+50+120+60+25+27+10+10+20+10+9+4+5+10.
    /// </summary>
    public Buffer<AnimatorFilter> GetAllAnimators(Boolean excludeCulled = false)
    {
      var buffer = Buffer<AnimatorFilter>.Alloc(533);
      var flags = EntityFlags.Active | EntityFlags.DestroyPending | (excludeCulled ? EntityFlags.Culled : 0);
      return buffer;
    }
    
    public Buffer<DynamicBody3DFilter> GetAllDynamicBody3Ds(Boolean excludeCulled = false)
    {
      var buffer = Buffer<DynamicBody3DFilter>.Alloc(533);
      var flags = EntityFlags.Active | EntityFlags.DestroyPending | (excludeCulled ? EntityFlags.Culled : 0);
      return buffer;
    }
    
    public Buffer<NavMeshAgentFilter> GetAllNavMeshAgents(Boolean excludeCulled = false)
    {
      var buffer = Buffer<NavMeshAgentFilter>.Alloc(533);
      var flags = EntityFlags.Active | EntityFlags.DestroyPending | (excludeCulled ? EntityFlags.Culled : 0);
      return buffer;
    }
    
    public Buffer<PrefabFilter> GetAllPrefabs(Boolean excludeCulled = false)
    {
      var buffer = Buffer<PrefabFilter>.Alloc(533);
      var flags = EntityFlags.Active | EntityFlags.DestroyPending | (excludeCulled ? EntityFlags.Culled : 0);
      return buffer;
    }
    
    public Buffer<Transform2DVerticalFilter> GetAllTransform2DVerticals(Boolean excludeCulled = false)
    {
      var buffer = Buffer<Transform2DVerticalFilter>.Alloc(533);
      var flags = EntityFlags.Active | EntityFlags.DestroyPending | (excludeCulled ? EntityFlags.Culled : 0);
      return buffer;
    }
    
    public Buffer<Transform3DFilter> GetAllTransform3Ds(Boolean excludeCulled = false)
    {
      var buffer = Buffer<Transform3DFilter>.Alloc(533);
      var flags = EntityFlags.Active | EntityFlags.DestroyPending | (excludeCulled ? EntityFlags.Culled : 0);
      return buffer;
    }
    
    #endregion

    /// <summary>
    /// Rejects indices outside 0 to inputSize-1 before writing into globals. Only GameData and
    /// UIData are copied into the stored input.
    /// </summary>
    public void SetPlayerInput(Int32 player, Input input) {
      if (player < 0 || player >= _globals->inputSize) {
        throw new System.ArgumentOutOfRangeException("player");
      }
      // Points into the native globals block, so these writes become part of frame state and of
      // its checksum.
      Input* data = _globals->input(player);
      data->GameData = input.GameData;
      data->UIData = input.UIData;
    }
    
    /// <summary>
    /// Returns a pointer into the frame's own memory. Writing through it changes this frame
    /// directly, and the pointer dangles after Free.
    /// </summary>
    public Input* GetPlayerInput(Int32 player) {
      if (player < 0 || player >= _globals->inputSize) {
        throw new System.ArgumentOutOfRangeException("player");
      }
      return _globals->input(player);
    }
    

    /// <summary>
    /// Skips all work when culling is disabled or the frame is verified. In that case every
    /// existing Culled flag stays as it was.
    /// </summary>
    public void CullAllTransform2Ds() {
      var context = Context;
      if (context.UseCullingArea == false || IsVerified == true)
        return;
      
      // The 2D position's Y is compared against the area centre's Z, which matches
      // SetPredictionArea mapping a 2D point through XOY.
      var cp_x = context.PredictionAreaCenter.X.RawValue;
      var cp_z = context.PredictionAreaCenter.Z.RawValue;
      // Squaring in FP keeps the radius on the raw fixed-point scale that the shifted distance
      // terms use.
      var cp_radsq = (context.PredictionAreaRadius * context.PredictionAreaRadius).RawValue;
      
      {
        var ptr = _entities->Player(0);
        // The counter runs from 4 down to 0, five passes, while ptr walks the five player slots
        // forward.
        for (int i = 4; i >= 0; --i, ++ptr) {
          // Only slots that are Active and not NotCullable are evaluated. Others keep their
          // current Culled bit.
          if ((ptr->_entity._flags & (EntityFlags.Active | EntityFlags.NotCullable)) != EntityFlags.Active)
           continue;
          
          var dx = ptr->Transform2D.Position.X.RawValue - cp_x;
          var dz = ptr->Transform2D.Position.Y.RawValue - cp_z;
          // A product of two raw values carries twice the fraction bits, so shifting right by
          // PRECISION brings it back to raw scale. Example: raw 2.0 is 2<<P; its square is 4<<2P;
          // after the shift it is 4<<P, the raw value of 4.0. The comparison is strict, so an
          // entity exactly on the circle stays unculled.
          if (cp_radsq < ( (dx * dx) >> FPLut.PRECISION) + ( (dz * dz) >> FPLut.PRECISION)) {
            ptr->_entity._flags |= EntityFlags.Culled;
          } else {
            // Clearing the bit lets an entity that comes back into range be iterated again.
            ptr->_entity._flags &= ~EntityFlags.Culled;
          }
        }
      }
      {
        var ptr = _entities->Bullet(0);
        // 50 passes, matching the 50 bullet slots.
        for (int i = 49; i >= 0; --i, ++ptr) {
          if ((ptr->_entity._flags & (EntityFlags.Active | EntityFlags.NotCullable)) != EntityFlags.Active)
           continue;
          
          var dx = ptr->Transform2D.Position.X.RawValue - cp_x;
          var dz = ptr->Transform2D.Position.Y.RawValue - cp_z;
          if (cp_radsq < ( (dx * dx) >> FPLut.PRECISION) + ( (dz * dz) >> FPLut.PRECISION)) {
            ptr->_entity._flags |= EntityFlags.Culled;
          } else {
            ptr->_entity._flags &= ~EntityFlags.Culled;
          }
        }
      }
      {
        var ptr = _entities->AmmunitionCrate(0);
        // Four passes for the 4 crate slots.
        for (int i = 3; i >= 0; --i, ++ptr) {
          if ((ptr->_entity._flags & (EntityFlags.Active | EntityFlags.NotCullable)) != EntityFlags.Active)
           continue;
          
          var dx = ptr->Transform2D.Position.X.RawValue - cp_x;
          var dz = ptr->Transform2D.Position.Y.RawValue - cp_z;
          if (cp_radsq < ( (dx * dx) >> FPLut.PRECISION) + ( (dz * dz) >> FPLut.PRECISION)) {
            ptr->_entity._flags |= EntityFlags.Culled;
          } else {
            ptr->_entity._flags &= ~EntityFlags.Culled;
          }
        }
      }
      {
        var ptr = _entities->DestructionPiece(0);
        // 56 passes, matching the DestructionPiece pool.
        for (int i = 55; i >= 0; --i, ++ptr) {
          if ((ptr->_entity._flags & (EntityFlags.Active | EntityFlags.NotCullable)) != EntityFlags.Active)
           continue;
          
          var dx = ptr->Transform2D.Position.X.RawValue - cp_x;
          var dz = ptr->Transform2D.Position.Y.RawValue - cp_z;
          if (cp_radsq < ( (dx * dx) >> FPLut.PRECISION) + ( (dz * dz) >> FPLut.PRECISION)) {
            ptr->_entity._flags |= EntityFlags.Culled;
          } else {
            ptr->_entity._flags &= ~EntityFlags.Culled;
          }
        }
      }
      {
        var ptr = _entities->PlayerHitboxPart(0);
        for (int i = 55; i >= 0; --i, ++ptr) {
          if ((ptr->_entity._flags & (EntityFlags.Active | EntityFlags.NotCullable)) != EntityFlags.Active)
           continue;
          
          var dx = ptr->Transform2D.Position.X.RawValue - cp_x;
          var dz = ptr->Transform2D.Position.Y.RawValue - cp_z;
          if (cp_radsq < ( (dx * dx) >> FPLut.PRECISION) + ( (dz * dz) >> FPLut.PRECISION)) {
            ptr->_entity._flags |= EntityFlags.Culled;
          } else {
            ptr->_entity._flags &= ~EntityFlags.Culled;
          }
        }
      }
      {
        var ptr = _entities->SlowmotionSoundEffect(0);
        // 120 passes, matching the SlowmotionSoundEffect pool.
        for (int i = 119; i >= 0; --i, ++ptr) {
          if ((ptr->_entity._flags & (EntityFlags.Active | EntityFlags.NotCullable)) != EntityFlags.Active)
           continue;
          
          var dx = ptr->Transform2D.Position.X.RawValue - cp_x;
          var dz = ptr->Transform2D.Position.Y.RawValue - cp_z;
          if (cp_radsq < ( (dx * dx) >> FPLut.PRECISION) + ( (dz * dz) >> FPLut.PRECISION)) {
            ptr->_entity._flags |= EntityFlags.Culled;
          } else {
            ptr->_entity._flags &= ~EntityFlags.Culled;
          }
        }
      }
      {
        var ptr = _entities->SlowmotionParticleEffect(0);
        for (int i = 59; i >= 0; --i, ++ptr) {
          if ((ptr->_entity._flags & (EntityFlags.Active | EntityFlags.NotCullable)) != EntityFlags.Active)
           continue;
          
          var dx = ptr->Transform2D.Position.X.RawValue - cp_x;
          var dz = ptr->Transform2D.Position.Y.RawValue - cp_z;
          if (cp_radsq < ( (dx * dx) >> FPLut.PRECISION) + ( (dz * dz) >> FPLut.PRECISION)) {
            ptr->_entity._flags |= EntityFlags.Culled;
          } else {
            ptr->_entity._flags &= ~EntityFlags.Culled;
          }
        }
      }
      {
        var ptr = _entities->Decoil(0);
        // 25 passes for Decoil. The loop bounds in these blocks mirror InitGen's slot counts.
        for (int i = 24; i >= 0; --i, ++ptr) {
          if ((ptr->_entity._flags & (EntityFlags.Active | EntityFlags.NotCullable)) != EntityFlags.Active)
           continue;
          
          var dx = ptr->Transform2D.Position.X.RawValue - cp_x;
          var dz = ptr->Transform2D.Position.Y.RawValue - cp_z;
          if (cp_radsq < ( (dx * dx) >> FPLut.PRECISION) + ( (dz * dz) >> FPLut.PRECISION)) {
            ptr->_entity._flags |= EntityFlags.Culled;
          } else {
            ptr->_entity._flags &= ~EntityFlags.Culled;
          }
        }
      }
      {
        var ptr = _entities->Icicle(0);
        for (int i = 26; i >= 0; --i, ++ptr) {
          if ((ptr->_entity._flags & (EntityFlags.Active | EntityFlags.NotCullable)) != EntityFlags.Active)
           continue;
          
          var dx = ptr->Transform2D.Position.X.RawValue - cp_x;
          var dz = ptr->Transform2D.Position.Y.RawValue - cp_z;
          if (cp_radsq < ( (dx * dx) >> FPLut.PRECISION) + ( (dz * dz) >> FPLut.PRECISION)) {
            ptr->_entity._flags |= EntityFlags.Culled;
          } else {
            ptr->_entity._flags &= ~EntityFlags.Culled;
          }
        }
      }
      {
        var ptr = _entities->Flyer(0);
        for (int i = 9; i >= 0; --i, ++ptr) {
          if ((ptr->_entity._flags & (EntityFlags.Active | EntityFlags.NotCullable)) != EntityFlags.Active)
           continue;
          
          var dx = ptr->Transform2D.Position.X.RawValue - cp_x;
          var dz = ptr->Transform2D.Position.Y.RawValue - cp_z;
          if (cp_radsq < ( (dx * dx) >> FPLut.PRECISION) + ( (dz * dz) >> FPLut.PRECISION)) {
            ptr->_entity._flags |= EntityFlags.Culled;
          } else {
            ptr->_entity._flags &= ~EntityFlags.Culled;
          }
        }
      }
      {
        var ptr = _entities->Jumper(0);
        for (int i = 9; i >= 0; --i, ++ptr) {
          if ((ptr->_entity._flags & (EntityFlags.Active | EntityFlags.NotCullable)) != EntityFlags.Active)
           continue;
          
          var dx = ptr->Transform2D.Position.X.RawValue - cp_x;
          var dz = ptr->Transform2D.Position.Y.RawValue - cp_z;
          if (cp_radsq < ( (dx * dx) >> FPLut.PRECISION) + ( (dz * dz) >> FPLut.PRECISION)) {
            ptr->_entity._flags |= EntityFlags.Culled;
          } else {
            ptr->_entity._flags &= ~EntityFlags.Culled;
          }
        }
      }
      {
        var ptr = _entities->Bomb(0);
        // 20 passes for the bomb pool.
        for (int i = 19; i >= 0; --i, ++ptr) {
          if ((ptr->_entity._flags & (EntityFlags.Active | EntityFlags.NotCullable)) != EntityFlags.Active)
           continue;
          
          var dx = ptr->Transform2D.Position.X.RawValue - cp_x;
          var dz = ptr->Transform2D.Position.Y.RawValue - cp_z;
          if (cp_radsq < ( (dx * dx) >> FPLut.PRECISION) + ( (dz * dz) >> FPLut.PRECISION)) {
            ptr->_entity._flags |= EntityFlags.Culled;
          } else {
            ptr->_entity._flags &= ~EntityFlags.Culled;
          }
        }
      }
      {
        var ptr = _entities->Walker(0);
        for (int i = 9; i >= 0; --i, ++ptr) {
          if ((ptr->_entity._flags & (EntityFlags.Active | EntityFlags.NotCullable)) != EntityFlags.Active)
           continue;
          
          var dx = ptr->Transform2D.Position.X.RawValue - cp_x;
          var dz = ptr->Transform2D.Position.Y.RawValue - cp_z;
          if (cp_radsq < ( (dx * dx) >> FPLut.PRECISION) + ( (dz * dz) >> FPLut.PRECISION)) {
            ptr->_entity._flags |= EntityFlags.Culled;
          } else {
            ptr->_entity._flags &= ~EntityFlags.Culled;
          }
        }
      }
      {
        var ptr = _entities->EnemySpawner(0);
        // Nine passes for the 9 spawner slots.
        for (int i = 8; i >= 0; --i, ++ptr) {
          if ((ptr->_entity._flags & (EntityFlags.Active | EntityFlags.NotCullable)) != EntityFlags.Active)
           continue;
          
          var dx = ptr->Transform2D.Position.X.RawValue - cp_x;
          var dz = ptr->Transform2D.Position.Y.RawValue - cp_z;
          if (cp_radsq < ( (dx * dx) >> FPLut.PRECISION) + ( (dz * dz) >> FPLut.PRECISION)) {
            ptr->_entity._flags |= EntityFlags.Culled;
          } else {
            ptr->_entity._flags &= ~EntityFlags.Culled;
          }
        }
      }
      {
        var ptr = _entities->SpecialLevelCollider(0);
        for (int i = 3; i >= 0; --i, ++ptr) {
          if ((ptr->_entity._flags & (EntityFlags.Active | EntityFlags.NotCullable)) != EntityFlags.Active)
           continue;
          
          var dx = ptr->Transform2D.Position.X.RawValue - cp_x;
          var dz = ptr->Transform2D.Position.Y.RawValue - cp_z;
          if (cp_radsq < ( (dx * dx) >> FPLut.PRECISION) + ( (dz * dz) >> FPLut.PRECISION)) {
            ptr->_entity._flags |= EntityFlags.Culled;
          } else {
            ptr->_entity._flags &= ~EntityFlags.Culled;
          }
        }
      }
      {
        var ptr = _entities->MovingPlatform(0);
        for (int i = 4; i >= 0; --i, ++ptr) {
          if ((ptr->_entity._flags & (EntityFlags.Active | EntityFlags.NotCullable)) != EntityFlags.Active)
           continue;
          
          var dx = ptr->Transform2D.Position.X.RawValue - cp_x;
          var dz = ptr->Transform2D.Position.Y.RawValue - cp_z;
          if (cp_radsq < ( (dx * dx) >> FPLut.PRECISION) + ( (dz * dz) >> FPLut.PRECISION)) {
            ptr->_entity._flags |= EntityFlags.Culled;
          } else {
            ptr->_entity._flags &= ~EntityFlags.Culled;
          }
        }
      }
      {
        var ptr = _entities->MovingPlatformCollider(0);
        // 10 passes for MovingPlatformCollider, the last pool in the block.
        for (int i = 9; i >= 0; --i, ++ptr) {
          if ((ptr->_entity._flags & (EntityFlags.Active | EntityFlags.NotCullable)) != EntityFlags.Active)
           continue;
          
          var dx = ptr->Transform2D.Position.X.RawValue - cp_x;
          var dz = ptr->Transform2D.Position.Y.RawValue - cp_z;
          if (cp_radsq < ( (dx * dx) >> FPLut.PRECISION) + ( (dz * dz) >> FPLut.PRECISION)) {
            ptr->_entity._flags |= EntityFlags.Culled;
          } else {
            ptr->_entity._flags &= ~EntityFlags.Culled;
          }
        }
      }
    }
    
    public void CullAllTransform3Ds() {
      var context = Context;
      if (context.UseCullingArea == false || IsVerified == true)
        return;
      
      var cp_x = context.PredictionAreaCenter.X.RawValue;
      var cp_z = context.PredictionAreaCenter.Y.RawValue;
      var cp_y = context.PredictionAreaCenter.Z.RawValue;
      var cp_radsq = (context.PredictionAreaRadius * context.PredictionAreaRadius).RawValue;
      
    }

    /// <summary>
    /// These expose raw native pointers. Writes through them change the frame's checksummed state.
    /// </summary>
    public _globals_* Global         { get { return _globals; } }
    public _entities_* Entities         { get { return _entities; } }
    /// <summary>
    /// Returns this same frame, not a copy.
    /// </summary>
    public Frame Unsafe                 { get { return this; } }

    /// <summary>
    /// Stored in globals, so it is serialized, copied and checksummed with the rest of the frame.
    /// </summary>
    public FP    DeltaTime          { get { return _globals->DeltaTime; } set { _globals->DeltaTime = value; } }
    public Int32 SimulationRate     { get { return _simulationRate; } }
    /// <summary>
    /// Taken from the session config, not from how many players have data. UpdatePlayerData loops
    /// to this bound.
    /// </summary>
    public Int32 PlayerCount        { get { return _sessionConfig.PlayerCount; } }
    /// <summary>
    /// Reads and writes go through the asset reference held in globals.
    /// </summary>
    public Map   Map                { get { return _globals->Map.Asset; } set { _globals->Map.Asset = value; } }
    public DynamicScene Scene       { get { return _scene; } }
    public DynamicScene3D Scene3D    { get { return _scene3D; } }
    public AnimatorUpdater AnimatorUpdater { get { return _animator; } }
    public NavMeshUpdater NavMeshUpdater { get { return _navMeshUpdater; } }
    
    /// <summary>
    /// Keyed by player index. Null until UpdatePlayerData has stored data for that player.
    /// </summary>
    public RuntimePlayer GetPlayerData(PlayerRef player) {
      if (_playerData.TryFind((Int32)player, out var data)) {
        return data.Player;
      } else {
        return null;
      }
    }
    
    /// <summary>
    /// Null when no RPC data has arrived for the player. Otherwise it is the actor id read from the
    /// data's last four bytes.
    /// </summary>
    public Int32? PlayerToActorId(PlayerRef player) {
      if (_playerData.TryFind((Int32)player, out var data)) {
        return data.ActorId;
      } else {
        return null;
      }
    }
    
    /// <summary>
    /// Returns the first match in the map's iteration order. Null when no player has that actor id.
    /// </summary>
    public PlayerRef? ActorIdToFirstPlayer(Int32 actorId) {
      foreach (var pair in _playerData.Iterator()) {
        if (pair.Value.ActorId == actorId) {
          return (PlayerRef)pair.Key;
        }
      }
      return null;
    }
    
    /// <summary>
    /// Unlike ActorIdToFirstPlayer, this returns every match, and an empty array rather than null
    /// when there is none.
    /// </summary>
    public PlayerRef[] ActorIdToAllPlayers(Int32 actorId) {
      return _playerData
        .Iterator()
        .Where(x => x.Value.ActorId == actorId)
        .Select(x => (PlayerRef)x.Key)
        .ToArray();
    }
    
    public FrameSignals     Signals => _frameSignals;
    public FrameEvents       Events => _frameEvents;
    public RuntimeConfig RuntimeConfig => _runtimeConfig;
    public SimulationConfig SimulationConfig => _simulationConfig;
    public DeterministicSessionConfig SessionConfig => _sessionConfig;
    public SystemBase[] Systems => _systems;
    public override IEntityManifoldFilter EntityManifoldFilter => _entityManifoldFilter;
    /// <summary>
    /// Dummy implementation that allows all collisions.
    /// </summary>
    class DummyManifoldFilter : IEntityManifoldFilter {
      /// <summary>
      /// Returns true for every manifold, so no contact is filtered out.
      /// </summary>
      public Boolean Filter(FrameBase frame, DynamicScene.Manifold manifold) {
        return true;
      }
    }
    /// <summary>
    /// The newest event. Following _tail walks back to the oldest.
    /// </summary>
    EventBase IFrameInternal.EventHead { get { return _events; } }

    public void SetPredictionArea(FPVector3 position, FP radius) {
      Context.SetPredictionArea(position, radius);
    }

    /// <summary>
    /// XOY places x in X and y in Z with Y at zero, the same plane CullAllTransform2Ds compares
    /// against.
    /// </summary>
    public void SetPredictionArea(FPVector2 position, FP radius) {
      Context.SetPredictionArea(position.XOY, radius);
    }

    public Boolean InPredictionArea(FPVector3 position) {
      return Context.InPredictionArea(this, position);
    }

    public Boolean InPredictionArea(FPVector2 position) {
      return Context.InPredictionArea(this, position);
    }

    /// <summary>
    /// Two passes. The first stores data for every player with a raw RPC that is not a command
    /// input and records each such player as a bit in u. The second raises OnPlayerDataSet in
    /// ascending index order. Every map update therefore finishes before any handler runs. Example:
    /// players 0 and 2 send data, so u is 0b101 and signals fire for 0 then 2.
    /// </summary>
    void IFrameInternal.UpdatePlayerData() {
      ulong u = 0;
      for (int i = 0; i < PlayerCount; ++i) {
        var raw = GetRawRpc(i);
        if (raw == null) {
          continue;
        }
        var inputFlags = GetPlayerInputFlags(i);
        if (inputFlags.HasFlag(DeterministicInputFlags.Command)) {
          continue;
        }
        u |= 1UL << i;
        var pd = new RuntimePlayerData();
        pd.Data = raw;
        // The actor id occupies the final four bytes of the raw block, read with BitConverter in
        // machine byte order. A block shorter than four bytes makes this call throw.
        pd.ActorId = System.BitConverter.ToInt32(raw, raw.Length - 4);
        pd.Player = RuntimePlayer.FromByteArray(raw);
        // AddOrSet returns a map that is assigned back, so a repeated player index replaces the
        // earlier entry.
        _playerData = _playerData.AddOrSet(i, pd);
      }
      // Skips the signal loop entirely when no player got data this step.
      if (u != 0UL) {
        // Signal
        for (int i = 0; i < PlayerCount; ++i) {
          ulong m = 1UL << i;
          if ((u & m) == m) {
            Signals.OnPlayerDataSet((PlayerRef)i);
          }
        }
      }
    }
    
    
    public Boolean EntityExists(EntityRef entityRef) {
      return (GetEntity(entityRef) != null);
    }
    
    /// <summary>
    /// A stale handle gives null, which goes to the pointer overload unchanged.
    /// </summary>
    public void SetCullable(EntityRef entityRef, Boolean cullable) {
      SetCullable(GetEntity(entityRef), cullable);
    }
    
    /// <summary>
    /// Clearing first means no handle queued before this step is destroyed by this step's cleanup.
    /// Culling then recomputes flags from the current prediction area.
    /// </summary>
    public void PreSimulatePrepare()
    {
      _destroy.Clear();
      
      CullAllTransform2Ds();
      CullAllTransform3Ds();
      
    }
    
    /// <summary>
    /// Destroys queued entities in the order they were queued. The loop keeps reading Count, so the
    /// queue ends empty.
    /// </summary>
    public void PostSimulateCleanup() {
      while (_destroy.Count > 0)
      {
        var entityRef = _destroy.Dequeue();
        DestroyEntityInternal(entityRef);
      }
    }
    
    /// <summary>
    /// Matches the exact runtime type, so a subclass of T is not found. A miss logs an error and
    /// returns a null system with index -1.
    /// </summary>
    Photon.Deterministic.Tuple<SystemBase, Int32> FindSystem<T>() {
      for (Int32 i = 0; i < _systems.Length; ++i) {
        if (_systems[i].GetType() == typeof(T)) {
          return Photon.Deterministic.Tuple.Create(_systems[i], i);
        }
      }
      Log.Error("System '{0}' not found, did you forget to add it to {1}.CreateSystems ?", typeof(T).Name, nameof(SystemSetup));
      return new Photon.Deterministic.Tuple<SystemBase, Int32>(null, -1);
    }
    
    T[] BuildSignalsArray<T>() {
      // Filters _systems by interface and keeps their order, so signals reach systems in setup
      // order.
      return _systems.Where(x => x is T).Cast<T>().ToArray();
    }
    
    /// <summary>
    /// Pushes onto the head of a singly linked list, making it last-in, first-out.
    /// </summary>
    void AddEvent(EventBase evnt) {
      evnt._tail = _events;
      _events = evnt;
    }
    
    /// <summary>
    /// One player's stored data: the actor id read from the raw bytes, the raw bytes themselves,
    /// and the RuntimePlayer decoded from them.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    private struct RuntimePlayerData {
      public Int32 ActorId;
      public byte[] Data;
      public RuntimePlayer Player;
    }
    
    /// <summary>
    /// Releases every queued event back to its pool. _tail is read before Release so the walk does
    /// not depend on the released object. Any exception is logged, and the finally block still
    /// empties the list so no event is released twice.
    /// </summary>
    public sealed override void Reset() {
      try {
        var ptr = _events;
        while (ptr != null) {
          var tmp = ptr; ptr = ptr._tail;
          tmp.Release();
        }
      } catch (Exception exn) {
        Log.Exception(exn);
      } finally {
        _events = null;
      }
    }
    
    public string DumpFrame()
    {
      // Concatenates text dumps of both native blocks, globals first.
      return FrameDiffer.Dump("Globals", *_globals) + FrameDiffer.Dump("Entities", *_entities);
    }
    
    /// <summary>
    /// With cross-platform checking, it CRCs the serialized form, which includes runtime player
    /// data. Otherwise it CRCs the raw memory of globals and entities, which leaves _playerData out
    /// and depends on memory layout.
    /// </summary>
    public sealed override UInt64 CalculateChecksum() {
      if (SessionConfig.ChecksumCrossPlatformDeterminism) {
        var bytes = Serialize();
      fixed(byte* bb = bytes) {
      return Photon.Deterministic.CRC64.Calculate(0, bb, bytes.Length);
      }
      
      } else {
      var ck1 = Photon.Deterministic.CRC64.Calculate(0, (byte*)_globals, sizeof(_globals_));
      var ck2 = Photon.Deterministic.CRC64.Calculate(0, (byte*)_entities, sizeof(_entities_));
      
        // Combines the two CRCs as (17*31 + ck1)*31 + ck2, with ulong arithmetic wrapping on
        // overflow in the default unchecked context.
        var checksum = 17UL;
        checksum = checksum * 31UL + ck1;
        checksum = checksum * 31UL + ck2;
            return checksum;
      }
      
    }
    
    /// <summary>
    /// Player index to decoded player data. It is replaced through Add and AddOrSet return values
    /// and shared by reference in CopyFrom.
    /// </summary>
    PersistentMap<Int32, RuntimePlayerData> _playerData;

    /// <summary>
    /// Block order is runtime players, then globals, then entities. Deserialize reads the same
    /// three positions.
    /// </summary>
    public override byte[] Serialize() {
      var runtimePlayers = SerializeRuntimePlayers();
      byte[] bytes = null;
      if (bytes == null) {
        return Photon.Deterministic.ByteUtils.PackByteBlocks(runtimePlayers, SerializeGlobals(), SerializeEntities());
      } else {
        return Photon.Deterministic.ByteUtils.PackByteBlocks(runtimePlayers, SerializeGlobals(), SerializeEntities(), bytes);
      }
    }

    /// <summary>
    /// Indexes 0, 1 and 2 must follow Serialize's block order. A buffer with fewer than three
    /// blocks makes the array indexing throw.
    /// </summary>
    public override void Deserialize(byte[] data) {
      var arrays = Photon.Deterministic.ByteUtils.ReadByteBlocks(data).ToArray();
      DeserializeRuntimePlayers(arrays[0]);
      DeserializeGlobals(arrays[1]);
      DeserializeEntities(arrays[2]);
    }
    
    byte[] SerializeGlobals() {
      // The initial capacity is twice the struct's byte size.
      var bs = new BitStream(sizeof(_globals_) * 2);
      bs.Writing = true;
      // The same Serialize routine serves both directions. The Writing or Reading flag set just
      // before it picks which.
      _globals_.Serialize(_globals, bs);
      return bs.ToArray();
    }
    
    void DeserializeGlobals(byte[] bytes) {
      var bs = new BitStream(bytes);
      bs.Reading = true;
      // Writes decoded values straight into the native globals block.
      _globals_.Serialize(_globals, bs);
    }
    
    /// <summary>
    /// Mirrors SerializeGlobals for the entity block, with twice its size as initial capacity.
    /// </summary>
    byte[] SerializeEntities() {
      var bs = new BitStream(sizeof(_entities_) * 2);
      bs.Writing = true;
      _entities_.Serialize(_entities, bs);
      return bs.ToArray();
    }
    
    void DeserializeEntities(byte[] bytes) {
      var bs = new BitStream(bytes);
      bs.Reading = true;
      // Overwrites the live native entity block in place.
      _entities_.Serialize(_entities, bs);
    }
    
    /// <summary>
    /// Layout is a count, then for each entry its key, actor id, length-prefixed raw bytes and the
    /// RuntimePlayer's own serialized fields. DeserializeRuntimePlayers reads back in exactly this
    /// order. The initial capacity is 10 * 1024 = 10240 bytes.
    /// </summary>
    byte[] SerializeRuntimePlayers() {
      var bs = new BitStream(10 * 1024);
      bs.Writing = true;
      bs.WriteInt(_playerData.Count);
      foreach (var pair in _playerData.Iterator()) {
        bs.WriteInt(pair.Key);
        bs.WriteInt(pair.Value.ActorId);
        bs.WriteByteArrayLengthPrefixed(pair.Value.Data);
        pair.Value.Player.Serialize(bs);
      }
      return bs.ToArray();
    }
    
    void DeserializeRuntimePlayers(byte[] bytes) {
      var bs = new BitStream(bytes);
      bs.Reading = true;
      // The count written first tells the loop how many entries follow.
      var cnt = bs.ReadInt();
      for (Int32 i = 0; i < cnt; ++i) {
        var key = bs.ReadInt();
        var val = new RuntimePlayerData();
        val.ActorId = bs.ReadInt();
        val.Data = bs.ReadByteArrayLengthPrefixed();
        // A fresh RuntimePlayer is filled by Serialize in reading mode, matching the write side.
        val.Player = new RuntimePlayer();
        val.Player.Serialize(bs);
        // Add returns a map that is assigned back, the same pattern AddOrSet follows in
        // UpdatePlayerData.
        _playerData = _playerData.Add(key, val);
      }
    }
    
    /// <summary>
    /// The map reference is shared rather than copied. This class only replaces _playerData with
    /// returned maps, so neither frame changes the other's view. The native blocks are byte-copied
    /// in full by CopyFromGen.
    /// </summary>
    public sealed override void CopyFrom(DeterministicFrame frame) {
      var f = (Frame)frame;
      this._playerData = f._playerData;
      CopyFromGen(f);
    }
    
    public sealed override void Free() {
      // After this both native pointers dangle, so no accessor may be used on this frame.
      FreeGen();
    }
    
    /// <summary>
    /// Stamps every slot with its own index, version 1 and its type, so handles built from a slot
    /// carry the right index and type tag. It writes into _entities, so AllocGen must have run, and
    /// it reads _systems to build the signal lists.
    /// </summary>
    void InitGen() {
      {
        var ptr = _entities->Player(0);
        for (Int32 i = 0; i < 5; ++i, ++ptr) {
          ptr->_entity._ref._index = i;
          // A slot starts at version 1. EntityCreate bumps it to 2 on first use, and each destroy
          // or create bumps it again, which invalidates older handles.
          ptr->_entity._ref._version = 1;
          ptr->_entity._ref._type = EntityTypes.Player;
        }
      }
      {
        var ptr = _entities->Bullet(0);
        for (Int32 i = 0; i < 50; ++i, ++ptr) {
          ptr->_entity._ref._index = i;
          ptr->_entity._ref._version = 1;
          ptr->_entity._ref._type = EntityTypes.Bullet;
        }
      }
      {
        var ptr = _entities->Teleporter(0);
        for (Int32 i = 0; i < 2; ++i, ++ptr) {
          ptr->_entity._ref._index = i;
          ptr->_entity._ref._version = 1;
          ptr->_entity._ref._type = EntityTypes.Teleporter;
        }
      }
      {
        var ptr = _entities->AmmunitionCrate(0);
        for (Int32 i = 0; i < 4; ++i, ++ptr) {
          ptr->_entity._ref._index = i;
          ptr->_entity._ref._version = 1;
          ptr->_entity._ref._type = EntityTypes.AmmunitionCrate;
        }
      }
      {
        var ptr = _entities->DestructionPiece(0);
        for (Int32 i = 0; i < 56; ++i, ++ptr) {
          ptr->_entity._ref._index = i;
          ptr->_entity._ref._version = 1;
          ptr->_entity._ref._type = EntityTypes.DestructionPiece;
        }
      }
      {
        var ptr = _entities->PlayerHitboxPart(0);
        for (Int32 i = 0; i < 56; ++i, ++ptr) {
          ptr->_entity._ref._index = i;
          ptr->_entity._ref._version = 1;
          ptr->_entity._ref._type = EntityTypes.PlayerHitboxPart;
        }
      }
      {
        var ptr = _entities->BulletRipple(0);
        for (Int32 i = 0; i < 50; ++i, ++ptr) {
          ptr->_entity._ref._index = i;
          ptr->_entity._ref._version = 1;
          ptr->_entity._ref._type = EntityTypes.BulletRipple;
        }
      }
      {
        var ptr = _entities->SlowmotionSoundEffect(0);
        for (Int32 i = 0; i < 120; ++i, ++ptr) {
          ptr->_entity._ref._index = i;
          ptr->_entity._ref._version = 1;
          ptr->_entity._ref._type = EntityTypes.SlowmotionSoundEffect;
        }
      }
      {
        var ptr = _entities->SlowmotionParticleEffect(0);
        for (Int32 i = 0; i < 60; ++i, ++ptr) {
          ptr->_entity._ref._index = i;
          ptr->_entity._ref._version = 1;
          ptr->_entity._ref._type = EntityTypes.SlowmotionParticleEffect;
        }
      }
      {
        var ptr = _entities->Decoil(0);
        for (Int32 i = 0; i < 25; ++i, ++ptr) {
          ptr->_entity._ref._index = i;
          ptr->_entity._ref._version = 1;
          ptr->_entity._ref._type = EntityTypes.Decoil;
        }
      }
      {
        var ptr = _entities->Icicle(0);
        for (Int32 i = 0; i < 27; ++i, ++ptr) {
          ptr->_entity._ref._index = i;
          ptr->_entity._ref._version = 1;
          ptr->_entity._ref._type = EntityTypes.Icicle;
        }
      }
      {
        var ptr = _entities->Flyer(0);
        for (Int32 i = 0; i < 10; ++i, ++ptr) {
          ptr->_entity._ref._index = i;
          ptr->_entity._ref._version = 1;
          ptr->_entity._ref._type = EntityTypes.Flyer;
        }
      }
      {
        var ptr = _entities->Jumper(0);
        for (Int32 i = 0; i < 10; ++i, ++ptr) {
          ptr->_entity._ref._index = i;
          ptr->_entity._ref._version = 1;
          ptr->_entity._ref._type = EntityTypes.Jumper;
        }
      }
      {
        var ptr = _entities->Bomb(0);
        for (Int32 i = 0; i < 20; ++i, ++ptr) {
          ptr->_entity._ref._index = i;
          ptr->_entity._ref._version = 1;
          ptr->_entity._ref._type = EntityTypes.Bomb;
        }
      }
      {
        var ptr = _entities->Walker(0);
        for (Int32 i = 0; i < 10; ++i, ++ptr) {
          ptr->_entity._ref._index = i;
          ptr->_entity._ref._version = 1;
          ptr->_entity._ref._type = EntityTypes.Walker;
        }
      }
      {
        var ptr = _entities->EnemySpawner(0);
        for (Int32 i = 0; i < 9; ++i, ++ptr) {
          ptr->_entity._ref._index = i;
          ptr->_entity._ref._version = 1;
          ptr->_entity._ref._type = EntityTypes.EnemySpawner;
        }
      }
      {
        var ptr = _entities->SpecialLevelCollider(0);
        for (Int32 i = 0; i < 4; ++i, ++ptr) {
          ptr->_entity._ref._index = i;
          ptr->_entity._ref._version = 1;
          ptr->_entity._ref._type = EntityTypes.SpecialLevelCollider;
        }
      }
      {
        var ptr = _entities->MovingPlatform(0);
        for (Int32 i = 0; i < 5; ++i, ++ptr) {
          ptr->_entity._ref._index = i;
          ptr->_entity._ref._version = 1;
          ptr->_entity._ref._type = EntityTypes.MovingPlatform;
        }
      }
      {
        var ptr = _entities->MovingPlatformCollider(0);
        for (Int32 i = 0; i < 10; ++i, ++ptr) {
          ptr->_entity._ref._index = i;
          ptr->_entity._ref._version = 1;
          ptr->_entity._ref._type = EntityTypes.MovingPlatformCollider;
        }
      }
      // These lists are built from _systems as it is at this moment. Systems added afterwards are
      // not in them.
      _ISignalOnPlayerCreatedSystems = BuildSignalsArray<ISignalOnPlayerCreated>();
      _ISignalOnPlayerDestroySystems = BuildSignalsArray<ISignalOnPlayerDestroy>();
      _ISignalOnBulletCreatedSystems = BuildSignalsArray<ISignalOnBulletCreated>();
      _ISignalOnBulletDestroySystems = BuildSignalsArray<ISignalOnBulletDestroy>();
      _ISignalOnTeleporterCreatedSystems = BuildSignalsArray<ISignalOnTeleporterCreated>();
      _ISignalOnTeleporterDestroySystems = BuildSignalsArray<ISignalOnTeleporterDestroy>();
      _ISignalOnAmmunitionCrateCreatedSystems = BuildSignalsArray<ISignalOnAmmunitionCrateCreated>();
      _ISignalOnAmmunitionCrateDestroySystems = BuildSignalsArray<ISignalOnAmmunitionCrateDestroy>();
      _ISignalOnDestructionPieceCreatedSystems = BuildSignalsArray<ISignalOnDestructionPieceCreated>();
      _ISignalOnDestructionPieceDestroySystems = BuildSignalsArray<ISignalOnDestructionPieceDestroy>();
      _ISignalOnPlayerHitboxPartCreatedSystems = BuildSignalsArray<ISignalOnPlayerHitboxPartCreated>();
      _ISignalOnPlayerHitboxPartDestroySystems = BuildSignalsArray<ISignalOnPlayerHitboxPartDestroy>();
      _ISignalOnBulletRippleCreatedSystems = BuildSignalsArray<ISignalOnBulletRippleCreated>();
      _ISignalOnBulletRippleDestroySystems = BuildSignalsArray<ISignalOnBulletRippleDestroy>();
      _ISignalOnSlowmotionSoundEffectCreatedSystems = BuildSignalsArray<ISignalOnSlowmotionSoundEffectCreated>();
      _ISignalOnSlowmotionSoundEffectDestroySystems = BuildSignalsArray<ISignalOnSlowmotionSoundEffectDestroy>();
      _ISignalOnSlowmotionParticleEffectCreatedSystems = BuildSignalsArray<ISignalOnSlowmotionParticleEffectCreated>();
      _ISignalOnSlowmotionParticleEffectDestroySystems = BuildSignalsArray<ISignalOnSlowmotionParticleEffectDestroy>();
      _ISignalOnDecoilCreatedSystems = BuildSignalsArray<ISignalOnDecoilCreated>();
      _ISignalOnDecoilDestroySystems = BuildSignalsArray<ISignalOnDecoilDestroy>();
      _ISignalOnIcicleCreatedSystems = BuildSignalsArray<ISignalOnIcicleCreated>();
      _ISignalOnIcicleDestroySystems = BuildSignalsArray<ISignalOnIcicleDestroy>();
      _ISignalOnFlyerCreatedSystems = BuildSignalsArray<ISignalOnFlyerCreated>();
      _ISignalOnFlyerDestroySystems = BuildSignalsArray<ISignalOnFlyerDestroy>();
      _ISignalOnJumperCreatedSystems = BuildSignalsArray<ISignalOnJumperCreated>();
      _ISignalOnJumperDestroySystems = BuildSignalsArray<ISignalOnJumperDestroy>();
      _ISignalOnBombCreatedSystems = BuildSignalsArray<ISignalOnBombCreated>();
      _ISignalOnBombDestroySystems = BuildSignalsArray<ISignalOnBombDestroy>();
      _ISignalOnWalkerCreatedSystems = BuildSignalsArray<ISignalOnWalkerCreated>();
      _ISignalOnWalkerDestroySystems = BuildSignalsArray<ISignalOnWalkerDestroy>();
      _ISignalOnEnemySpawnerCreatedSystems = BuildSignalsArray<ISignalOnEnemySpawnerCreated>();
      _ISignalOnEnemySpawnerDestroySystems = BuildSignalsArray<ISignalOnEnemySpawnerDestroy>();
      _ISignalOnSpecialLevelColliderCreatedSystems = BuildSignalsArray<ISignalOnSpecialLevelColliderCreated>();
      _ISignalOnSpecialLevelColliderDestroySystems = BuildSignalsArray<ISignalOnSpecialLevelColliderDestroy>();
      _ISignalOnMovingPlatformCreatedSystems = BuildSignalsArray<ISignalOnMovingPlatformCreated>();
      _ISignalOnMovingPlatformDestroySystems = BuildSignalsArray<ISignalOnMovingPlatformDestroy>();
      _ISignalOnMovingPlatformColliderCreatedSystems = BuildSignalsArray<ISignalOnMovingPlatformColliderCreated>();
      _ISignalOnMovingPlatformColliderDestroySystems = BuildSignalsArray<ISignalOnMovingPlatformColliderDestroy>();
      _ISignalOnCollisionStaticPlayerSystems = BuildSignalsArray<ISignalOnCollisionStaticPlayer>();
      _ISignalOnTriggerStaticPlayerSystems = BuildSignalsArray<ISignalOnTriggerStaticPlayer>();
      _ISignalOnCollisionStaticBombSystems = BuildSignalsArray<ISignalOnCollisionStaticBomb>();
      _ISignalOnTriggerStaticBombSystems = BuildSignalsArray<ISignalOnTriggerStaticBomb>();
    }
    
    void FreeGen() {
      // Frees both blocks AllocGen obtained.
      Native.Free(new IntPtr(_globals));
      Native.Free(new IntPtr(_entities));
    }
    
    /// <summary>
    /// Zeroing leaves every flag at 0, the state EntityCreate asserts before activating a slot.
    /// </summary>
    void AllocGen() {
      _globals = (_globals_*)((IntPtr)Native.Alloc(sizeof(_globals_))).ToPointer();
      Native.Zero((byte*)_globals, sizeof(_globals_));
      _entities = (_entities_*)((IntPtr)Native.Alloc(sizeof(_entities_))).ToPointer();
      Native.Zero((byte*)_entities, sizeof(_entities_));
    }
    
    void CopyFromGen(Frame frame) {
      // Copies the full byte size of each block between the two frames, so every slot's flags and
      // versions match the other frame afterwards.
      Native.Copy(_globals, frame._globals, (ulong)sizeof(_globals_));
      Native.Copy(_entities, frame._entities, (ulong)sizeof(_entities_));
    }
    
    /// <summary>
    /// The assert requires a slot with no flags set, meaning it is free. The version bump makes
    /// handles from the slot's previous life stale. Assigning Active alone also clears Culled,
    /// NotCullable and every other flag.
    /// </summary>
    void EntityCreate(Entity* entity) {
      Assert.Check(entity->_flags == 0);
      entity->_ref._version++;
      entity->_flags = EntityFlags.Active;
    }
    
    void EntityDestroy(Entity* entity) {
      // Both Active and DestroyPending must already be set, so a slot has to be marked pending
      // before this runs. The bump and the zeroed flags stop every existing handle from resolving
      // and free the slot for EntityCreate.
      Assert.Check((entity->_flags & (EntityFlags.Active | EntityFlags.DestroyPending)) == (EntityFlags.Active | EntityFlags.DestroyPending));
      entity->_ref._version++;
      entity->_flags = 0;
    }
  }
}
