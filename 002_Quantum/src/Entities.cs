/*
 * Defines how entities are stored and addressed in simulation memory. Every kind is a sequential
 * struct whose first field is the Entity header, so an Entity* can be cast to the kind its
 * reference names; the static Get methods do this to reach shared components. EntityRef names a
 * slot by type, index and version, with a typed wrapper for each kind, and PlayerRef numbers
 * players from one so that zero means none. Each kind's iterator walks its fixed slots and stops
 * at those whose masked flags are exactly Active.
 */
namespace Quantum {
  using System;
  using System.Runtime.InteropServices;
  using Photon.Deterministic;
  using Quantum.Core;

  /// <summary>
  /// The header every entity starts with: its flags and its own reference. An Entity* therefore
  /// points at the first field of the entity's struct, which is how it is cast to its kind.
  /// </summary>
  [StructLayout(LayoutKind.Sequential)]
  public unsafe struct Entity {
    /// <summary>
    /// First in the header, and so first in every entity struct; the iterators test these flags to
    /// find live slots.
    /// </summary>
    internal EntityFlags _flags;
    /// <summary>
    /// The entity's own reference; Type reads the kind from it, and the casts below depend on that.
    /// </summary>
    internal EntityRef _ref;

    public EntityRef EntityRef { get { return _ref; } }
    /// <summary>
    /// Read from the reference, not from a separate field, so a header holding a default reference
    /// reports the default type.
    /// </summary>
    public EntityTypes Type { get { return _ref._type; } }


    /// <summary>
    /// Null when the entity is null or its kind has no Transform2D.
    /// </summary>
    public static Transform2D* GetTransform2D(Entity* entity) {
      // Null in gives null out, before the type is read through the pointer.
      if (entity == null) return null;
      // Each case reinterprets the pointer as the kind's struct. That is correct only when the
      // reference's type matches the struct the header lives in, such as a Player slot whose
      // reference says Player.
      switch (entity->_ref._type) {
        case EntityTypes.Player: return &((Player*)entity)->Transform2D;
        case EntityTypes.Bullet: return &((Bullet*)entity)->Transform2D;
        case EntityTypes.AmmunitionCrate: return &((AmmunitionCrate*)entity)->Transform2D;
        case EntityTypes.DestructionPiece: return &((DestructionPiece*)entity)->Transform2D;
        case EntityTypes.PlayerHitboxPart: return &((PlayerHitboxPart*)entity)->Transform2D;
        case EntityTypes.SlowmotionSoundEffect: return &((SlowmotionSoundEffect*)entity)->Transform2D;
        case EntityTypes.SlowmotionParticleEffect: return &((SlowmotionParticleEffect*)entity)->Transform2D;
        case EntityTypes.Decoil: return &((Decoil*)entity)->Transform2D;
        case EntityTypes.Icicle: return &((Icicle*)entity)->Transform2D;
        case EntityTypes.Flyer: return &((Flyer*)entity)->Transform2D;
        case EntityTypes.Jumper: return &((Jumper*)entity)->Transform2D;
        case EntityTypes.Bomb: return &((Bomb*)entity)->Transform2D;
        case EntityTypes.Walker: return &((Walker*)entity)->Transform2D;
        case EntityTypes.EnemySpawner: return &((EnemySpawner*)entity)->Transform2D;
        case EntityTypes.SpecialLevelCollider: return &((SpecialLevelCollider*)entity)->Transform2D;
        case EntityTypes.MovingPlatform: return &((MovingPlatform*)entity)->Transform2D;
        case EntityTypes.MovingPlatformCollider: return &((MovingPlatformCollider*)entity)->Transform2D;
      }
      // Teleporter and BulletRipple have no Transform2D and fall through to here.
      return null;
    }

    /// <summary>
    /// Null when the entity is null or its kind has no LocalTime.
    /// </summary>
    public static LocalTime* GetLocalTime(Entity* entity) {
      if (entity == null) return null;
      // The kinds listed are exactly those with a LocalTime field. AmmunitionCrate, Teleporter,
      // BulletRipple, PlayerHitboxPart and the three level collider and platform kinds get null.
      switch (entity->_ref._type) {
        // Each returned pointer aims into the entity's own slot, so writing through it changes the
        // frame's data.
        case EntityTypes.Player: return &((Player*)entity)->LocalTime;
        case EntityTypes.Bullet: return &((Bullet*)entity)->LocalTime;
        case EntityTypes.DestructionPiece: return &((DestructionPiece*)entity)->LocalTime;
        case EntityTypes.SlowmotionSoundEffect: return &((SlowmotionSoundEffect*)entity)->LocalTime;
        case EntityTypes.SlowmotionParticleEffect: return &((SlowmotionParticleEffect*)entity)->LocalTime;
        case EntityTypes.Decoil: return &((Decoil*)entity)->LocalTime;
        case EntityTypes.Icicle: return &((Icicle*)entity)->LocalTime;
        case EntityTypes.Flyer: return &((Flyer*)entity)->LocalTime;
        case EntityTypes.Jumper: return &((Jumper*)entity)->LocalTime;
        case EntityTypes.Bomb: return &((Bomb*)entity)->LocalTime;
        case EntityTypes.Walker: return &((Walker*)entity)->LocalTime;
        case EntityTypes.EnemySpawner: return &((EnemySpawner*)entity)->LocalTime;
      }
      return null;
    }

    /// <summary>
    /// Null when the entity is null or its kind has no TeamID.
    /// </summary>
    public static TeamID* GetTeamID(Entity* entity) {
      if (entity == null) return null;
      // TeamID belongs to players, bullets, icicles, the four enemy kinds and spawners;
      // GetTeamIDOrMinusTwo relies on the null returned for all other kinds.
      switch (entity->_ref._type) {
        case EntityTypes.Player: return &((Player*)entity)->TeamID;
        case EntityTypes.Bullet: return &((Bullet*)entity)->TeamID;
        case EntityTypes.Icicle: return &((Icicle*)entity)->TeamID;
        case EntityTypes.Flyer: return &((Flyer*)entity)->TeamID;
        case EntityTypes.Jumper: return &((Jumper*)entity)->TeamID;
        case EntityTypes.Bomb: return &((Bomb*)entity)->TeamID;
        case EntityTypes.Walker: return &((Walker*)entity)->TeamID;
        case EntityTypes.EnemySpawner: return &((EnemySpawner*)entity)->TeamID;
      }
      return null;
    }

    /// <summary>
    /// Null when the entity is null or its kind has no Enemy.
    /// </summary>
    public static Enemy* GetEnemy(Entity* entity) {
      if (entity == null) return null;
      // Only Flyer, Jumper, Bomb and Walker carry an Enemy; EnemySpawner does not.
      switch (entity->_ref._type) {
        case EntityTypes.Flyer: return &((Flyer*)entity)->Enemy;
        case EntityTypes.Jumper: return &((Jumper*)entity)->Enemy;
        case EntityTypes.Bomb: return &((Bomb*)entity)->Enemy;
        case EntityTypes.Walker: return &((Walker*)entity)->Enemy;
      }
      return null;
    }

    /// <summary>
    /// Null when the entity is null or its kind has no DynamicWall.
    /// </summary>
    public static DynamicWall* GetDynamicWall(Entity* entity) {
      if (entity == null) return null;
      // Icicle and the two collider kinds are the only ones with a DynamicWall.
      switch (entity->_ref._type) {
        case EntityTypes.Icicle: return &((Icicle*)entity)->DynamicWall;
        case EntityTypes.SpecialLevelCollider: return &((SpecialLevelCollider*)entity)->DynamicWall;
        case EntityTypes.MovingPlatformCollider: return &((MovingPlatformCollider*)entity)->DynamicWall;
      }
      return null;
    }

    /// <summary>
    /// The instance forms pin this header and pass its address to the static forms. They give a
    /// correct answer only when this Entity is the header inside its kind's struct, not a copy of
    /// it.
    /// </summary>
    public Enemy* GetEnemy() { fixed (Entity* e = &this) return GetEnemy(e); }
    /// <summary>
    /// Only players have a SlowmotionCircle, so every other type gets null.
    /// </summary>
    public SlowmotionCircle* GetSlowmotionCircle() { fixed (Entity* e = &this) return e->_ref._type == EntityTypes.Player ? &((Player*)e)->SlowmotionCircle : null; }
    public FPVector2 GetTransform2DPositionOrDefault() { fixed (Entity* e = &this) return GetTransform2DPositionOrDefault(e); }

    public static Transform2D GetTransform2DOrDefault(Entity* entity) {
      var transform = GetTransform2D(entity);
      // Copies the transform out; a kind without one gets the default Transform2D instead of null.
      return transform == null ? default(Transform2D) : *transform;
    }

    public static FPVector2 GetTransform2DPositionOrDefault(Entity* entity) {
      var transform = GetTransform2D(entity);
      // Same lookup, position only; for example, a BulletRipple gets the all-zero vector.
      return transform == null ? default(FPVector2) : transform->Position;
    }

    /// <summary>
    /// -2 stands for "no team", so two entities without a team never count as teammates.
    /// </summary>
    public static Int32 GetTeamIDOrMinusTwo(Entity* entity) {
      var team = GetTeamID(entity);
      // For example, a Flyer on team 1 returns 1, and a DestructionPiece returns -2.
      return team == null ? -2 : team->ID;
    }
  }

  /// <summary>
  /// A reference to an entity of any kind. It matches a live entity only while the slot's version
  /// is the one it was taken from.
  /// </summary>
  [Serializable]
  [StructLayout(LayoutKind.Sequential)]
  public struct EntityRef : IEquatable<EntityRef> {
    /// <summary>
    /// The slot index within its kind's array.
    /// </summary>
    internal Int32 _index;
    /// <summary>
    /// Tells reuses of one slot apart; Create leaves it at zero.
    /// </summary>
    internal Int32 _version;
    internal EntityTypes _type;

    /// <summary>
    /// All fields are zero.
    /// </summary>
    public static EntityRef None { get { return default(EntityRef); } }
    /// <summary>
    /// The version stays at its default, so the result equals a live reference only when that
    /// slot's version is also zero. LocalComponents uses it as a key that ignores versions.
    /// </summary>
    public static EntityRef Create(EntityTypes type, Int32 index) { return new EntityRef { _type = type, _index = index }; }
    public Int32 Index { get { return _index; } }
    public EntityTypes Type { get { return _type; } }

    public static Boolean operator ==(EntityRef a, EntityRef b) {
      // All three fields must match, so the same slot after reuse differs by version.
      return a._index == b._index && a._version == b._version && a._type == b._type;
    }

    public static Boolean operator !=(EntityRef a, EntityRef b) {
      return !(a == b);
    }

    /// <summary>
    /// Uses the same test as ==, which lets EntityRef serve as a HashSet or Dictionary key, as
    /// LocalComponents does.
    /// </summary>
    public Boolean Equals(EntityRef other) {
      return this == other;
    }

    public override Boolean Equals(Object obj) {
      // A boxed EntityRef with equal fields is equal; any other object, null included, is not.
      return obj is EntityRef other && this == other;
    }

    public override Int32 GetHashCode() {
      // unchecked lets large values wrap around instead of throwing in a checked build.
      unchecked {
        // Mixes index, version and type with the factors 17 and 31. Index 1 and version 2 give
        // ((17 × 31 + 1) × 31 + 2) × 31 = 507470, plus the type's numeric value.
        var hash = 17;
        hash = hash * 31 + _index;
        hash = hash * 31 + _version;
        hash = hash * 31 + (Int32)_type;
        return hash;
      }
    }

    public override String ToString() {
      // Gives "[Player 3:1]" for Player slot 3, version 1.
      return String.Format("[{0} {1}:{2}]", _type, _index, _version);
    }
  }

  /// <summary>
  /// A player slot. Stored as index + 1, so the default value is None.
  /// </summary>
  [Serializable]
  [StructLayout(LayoutKind.Sequential)]
  public struct PlayerRef : IEquatable<PlayerRef> {
    internal Int32 _index;

    public static PlayerRef None { get { return default(PlayerRef); } }

    public static implicit operator PlayerRef(Int32 index) {
      // Index 0 becomes _index 1; index -1 would become 0 and so equal None.
      return new PlayerRef { _index = index + 1 };
    }

    public static explicit operator Int32(PlayerRef player) {
      // Reverses the shift, so None converts to -1.
      return player._index - 1;
    }

    public static Boolean operator ==(PlayerRef a, PlayerRef b) {
      // Compares the stored value, so None equals only None.
      return a._index == b._index;
    }

    public static Boolean operator !=(PlayerRef a, PlayerRef b) {
      return a._index != b._index;
    }

    public Boolean Equals(PlayerRef other) {
      return _index == other._index;
    }

    public override Boolean Equals(Object obj) {
      // Objects of other types, and null, are never equal.
      return obj is PlayerRef other && _index == other._index;
    }

    public override Int32 GetHashCode() {
      // Returns the stored value itself, so player 0 hashes to 1 and None hashes to 0.
      return _index;
    }

    public override String ToString() {
      // Shows the zero-based index: _index 3 prints "[Player 2]".
      return _index == 0 ? "[Player None]" : String.Format("[Player {0}]", _index - 1);
    }
  }



  /// <summary>
  /// A typed reference; converting from an EntityRef of another kind gives one that matches
  /// nothing. The iterator stops at the slots whose flags, masked, are exactly Active.
  /// </summary>
  [Serializable]
  [StructLayout(LayoutKind.Sequential)]
  public struct EntityRefPlayer {
    /// <summary>
    /// The wrapper implies the type, so only index and version are stored.
    /// </summary>
    internal Int32 _index;
    internal Int32 _version;
    /// <summary>
    /// Widening always succeeds and restores the Player type.
    /// </summary>
    public static implicit operator EntityRef(EntityRefPlayer value) { return new EntityRef { _index = value._index, _version = value._version, _type = EntityTypes.Player }; }
    /// <summary>
    /// A reference of another kind gives the default wrapper, index 0 and version 0, instead of an
    /// error.
    /// </summary>
    public static explicit operator EntityRefPlayer(EntityRef value) { return value._type != EntityTypes.Player ? default(EntityRefPlayer) : new EntityRefPlayer { _index = value._index, _version = value._version }; }
  }

  /// <summary>
  /// Sequential layout keeps fields in declared order, which the header-first cast needs.
  /// </summary>
  [StructLayout(LayoutKind.Sequential)]
  public unsafe struct Player {
    /// <summary>
    /// Equals the five Player slots in _entities_; PlayerIterator and LocalComponents loop up to
    /// it.
    /// </summary>
    public const Int32 MAX_COUNT = 5;
    /// <summary>
    /// Must stay the first field, because Entity* to Player* casts rely on the header sitting at
    /// offset zero.
    /// </summary>
    internal Entity _entity;
    /// <summary>
    /// Read from the header, so it is the reference the slot holds now, version included.
    /// </summary>
    public EntityRef EntityRef { get { return _entity._ref; } }
    public Int32 EntityIndex { get { return _entity._ref._index; } }
    public Transform2D Transform2D;
    public Quantum.Core.DynamicBody DynamicBody;
    public LocalTime LocalTime;
    public PlayerMovement PlayerMovement;
    public RaycastMovement RaycastMovement;
    public Shots Shots;
    public CameraTarget CameraTarget;
    public PlayerSkin PlayerSkin;
    public TeamID TeamID;
    /// <summary>
    /// PlayerDeath.State drives DeathSystem.ApplyDeathState, which hides the character while Dead
    /// or Respawn.
    /// </summary>
    public PlayerDeath PlayerDeath;
    public PlayerHitbox PlayerHitbox;
    public Score Score;
    public PlayerAnimation PlayerAnimation;
    /// <summary>
    /// TimeSystem reads it to show the view's bubble and to slow decorations inside its radius.
    /// </summary>
    public SlowmotionCircle SlowmotionCircle;
    public Teleportable Teleportable;
    public EnemyTarget EnemyTarget;
    public PlayerFields Fields;
  }

  /// <summary>
  /// A struct with a mutable position, so a copied iterator advances on its own and leaves the
  /// original where it was.
  /// </summary>
  public unsafe struct PlayerIterator {
    Player* _first;
    Player* _current;
    /// <summary>
    /// _mask selects which flag bits Next examines.
    /// </summary>
    EntityFlags _mask;
    Int32 _index;
    /// <summary>
    /// _index starts at -1 so that the first Next tests slot 0; Current is null until then.
    /// </summary>
    public PlayerIterator(Player* first, EntityFlags mask) { _first = first; _current = null; _mask = mask; _index = -1; }
    public Player* Current { get { return _current; } }
    public Boolean Next() {
      // The pre-increment skips the slot just returned, and once past MAX_COUNT every further call
      // also returns false.
      while (++_index < Player.MAX_COUNT) {
        // The masked flags must equal Active exactly. With a mask of Active alone, any active slot
        // qualifies; each extra bit in the mask excludes slots that have that bit set.
        if ((_first[_index]._entity._flags & _mask) == EntityFlags.Active) { _current = _first + _index; return true; }
      }
      // Cleared on exhaustion, so a caller reading Current after the loop sees null rather than
      // the last slot.
      _current = null;
      return false;
    }
  }

  [Serializable]
  [StructLayout(LayoutKind.Sequential)]
  public struct EntityRefBullet {
    internal Int32 _index;
    internal Int32 _version;
    /// <summary>
    /// Same scheme as the Player wrapper, with Bullet as the implied type.
    /// </summary>
    public static implicit operator EntityRef(EntityRefBullet value) { return new EntityRef { _index = value._index, _version = value._version, _type = EntityTypes.Bullet }; }
    /// <summary>
    /// A reference to any other kind, such as a Teleporter, yields the default wrapper.
    /// </summary>
    public static explicit operator EntityRefBullet(EntityRef value) { return value._type != EntityTypes.Bullet ? default(EntityRefBullet) : new EntityRefBullet { _index = value._index, _version = value._version }; }
  }

  [StructLayout(LayoutKind.Sequential)]
  public unsafe struct Bullet {
    /// <summary>
    /// Fifty slots, as many as BulletRipple; UpdateActiveEntities scans all fifty on each call.
    /// </summary>
    public const Int32 MAX_COUNT = 50;
    internal Entity _entity;
    public EntityRef EntityRef { get { return _entity._ref; } }
    public Int32 EntityIndex { get { return _entity._ref._index; } }
    public Transform2D Transform2D;
    public LocalTime LocalTime;
    public BulletComponent BulletComponent;
    /// <summary>
    /// Bullets carry a TeamID, so GetTeamIDOrMinusTwo gives their team rather than -2.
    /// </summary>
    public TeamID TeamID;
    public DangerTrigger DangerTrigger;
    /// <summary>
    /// Only players and bullets have Teleportable.
    /// </summary>
    public Teleportable Teleportable;
  }

  public unsafe struct BulletIterator {
    Bullet* _first;
    Bullet* _current;
    EntityFlags _mask;
    Int32 _index;
    public BulletIterator(Bullet* first, EntityFlags mask) { _first = first; _current = null; _mask = mask; _index = -1; }
    public Bullet* Current { get { return _current; } }
    public Boolean Next() {
      // Walks Bullet slots 0 to 49 in index order, so results come lowest slot first.
      while (++_index < Bullet.MAX_COUNT) {
        if ((_first[_index]._entity._flags & _mask) == EntityFlags.Active) { _current = _first + _index; return true; }
      }
      _current = null;
      return false;
    }
  }

  [Serializable]
  [StructLayout(LayoutKind.Sequential)]
  public struct EntityRefTeleporter {
    internal Int32 _index;
    internal Int32 _version;
    public static implicit operator EntityRef(EntityRefTeleporter value) { return new EntityRef { _index = value._index, _version = value._version, _type = EntityTypes.Teleporter }; }
    /// <summary>
    /// Converting a Bullet reference here gives the default, which widens back as Teleporter slot
    /// 0, version 0.
    /// </summary>
    public static explicit operator EntityRefTeleporter(EntityRef value) { return value._type != EntityTypes.Teleporter ? default(EntityRefTeleporter) : new EntityRefTeleporter { _index = value._index, _version = value._version }; }
  }

  [StructLayout(LayoutKind.Sequential)]
  public unsafe struct Teleporter {
    /// <summary>
    /// Two slots; with no Transform2D, a Teleporter reads as position zero through
    /// GetTransform2DPositionOrDefault.
    /// </summary>
    public const Int32 MAX_COUNT = 2;
    internal Entity _entity;
    public EntityRef EntityRef { get { return _entity._ref; } }
    public Int32 EntityIndex { get { return _entity._ref._index; } }
    /// <summary>
    /// Its only component; GetTransform2D, GetLocalTime and GetTeamID all return null for a
    /// Teleporter.
    /// </summary>
    public TeleporterFields Fields;
  }

  public unsafe struct TeleporterIterator {
    Teleporter* _first;
    Teleporter* _current;
    EntityFlags _mask;
    Int32 _index;
    public TeleporterIterator(Teleporter* first, EntityFlags mask) { _first = first; _current = null; _mask = mask; _index = -1; }
    public Teleporter* Current { get { return _current; } }
    public Boolean Next() {
      while (++_index < Teleporter.MAX_COUNT) {
        if ((_first[_index]._entity._flags & _mask) == EntityFlags.Active) { _current = _first + _index; return true; }
      }
      _current = null;
      return false;
    }
  }

  [Serializable]
  [StructLayout(LayoutKind.Sequential)]
  public struct EntityRefAmmunitionCrate {
    internal Int32 _index;
    internal Int32 _version;
    public static implicit operator EntityRef(EntityRefAmmunitionCrate value) { return new EntityRef { _index = value._index, _version = value._version, _type = EntityTypes.AmmunitionCrate }; }
    /// <summary>
    /// Explicit because it can drop a reference's data, whereas widening is implicit because it
    /// never can.
    /// </summary>
    public static explicit operator EntityRefAmmunitionCrate(EntityRef value) { return value._type != EntityTypes.AmmunitionCrate ? default(EntityRefAmmunitionCrate) : new EntityRefAmmunitionCrate { _index = value._index, _version = value._version }; }
  }

  [StructLayout(LayoutKind.Sequential)]
  public unsafe struct AmmunitionCrate {
    public const Int32 MAX_COUNT = 4;
    internal Entity _entity;
    public EntityRef EntityRef { get { return _entity._ref; } }
    public Int32 EntityIndex { get { return _entity._ref._index; } }
    public Transform2D Transform2D;
    /// <summary>
    /// The only component besides the transform; a crate has no LocalTime, so GetLocalTime returns
    /// null for it.
    /// </summary>
    public RespawnableAmmunition RespawnableAmmunition;
  }

  public unsafe struct AmmunitionCrateIterator {
    AmmunitionCrate* _first;
    AmmunitionCrate* _current;
    EntityFlags _mask;
    Int32 _index;
    public AmmunitionCrateIterator(AmmunitionCrate* first, EntityFlags mask) { _first = first; _current = null; _mask = mask; _index = -1; }
    public AmmunitionCrate* Current { get { return _current; } }
    public Boolean Next() {
      while (++_index < AmmunitionCrate.MAX_COUNT) {
        if ((_first[_index]._entity._flags & _mask) == EntityFlags.Active) { _current = _first + _index; return true; }
      }
      _current = null;
      return false;
    }
  }

  [Serializable]
  [StructLayout(LayoutKind.Sequential)]
  public struct EntityRefDestructionPiece {
    internal Int32 _index;
    internal Int32 _version;
    /// <summary>
    /// The wrapper supplies the type itself, so converting a DestructionPiece reference and back
    /// keeps its index, version and type.
    /// </summary>
    public static implicit operator EntityRef(EntityRefDestructionPiece value) { return new EntityRef { _index = value._index, _version = value._version, _type = EntityTypes.DestructionPiece }; }
    public static explicit operator EntityRefDestructionPiece(EntityRef value) { return value._type != EntityTypes.DestructionPiece ? default(EntityRefDestructionPiece) : new EntityRefDestructionPiece { _index = value._index, _version = value._version }; }
  }

  [StructLayout(LayoutKind.Sequential)]
  public unsafe struct DestructionPiece {
    /// <summary>
    /// 56 slots, tied with PlayerHitboxPart and exceeded only by the two slow-motion effect kinds.
    /// </summary>
    public const Int32 MAX_COUNT = 56;
    internal Entity _entity;
    public EntityRef EntityRef { get { return _entity._ref; } }
    public Int32 EntityIndex { get { return _entity._ref._index; } }
    /// <summary>
    /// DeathSystem.ApplyDeathPieces copies this position and rotation to the piece's view object on
    /// each call.
    /// </summary>
    public Transform2D Transform2D;
    /// <summary>
    /// Has a DynamicBody, like players, icicles, the enemy kinds and the two collider kinds.
    /// </summary>
    public Quantum.Core.DynamicBody DynamicBody;
    public LocalTime LocalTime;
    public Destruction Destruction;
    public DestructionPieceFields Fields;
  }

  public unsafe struct DestructionPieceIterator {
    DestructionPiece* _first;
    DestructionPiece* _current;
    EntityFlags _mask;
    Int32 _index;
    public DestructionPieceIterator(DestructionPiece* first, EntityFlags mask) { _first = first; _current = null; _mask = mask; _index = -1; }
    public DestructionPiece* Current { get { return _current; } }
    public Boolean Next() {
      while (++_index < DestructionPiece.MAX_COUNT) {
        if ((_first[_index]._entity._flags & _mask) == EntityFlags.Active) { _current = _first + _index; return true; }
      }
      _current = null;
      return false;
    }
  }

  [Serializable]
  [StructLayout(LayoutKind.Sequential)]
  public struct EntityRefPlayerHitboxPart {
    internal Int32 _index;
    internal Int32 _version;
    public static implicit operator EntityRef(EntityRefPlayerHitboxPart value) { return new EntityRef { _index = value._index, _version = value._version, _type = EntityTypes.PlayerHitboxPart }; }
    public static explicit operator EntityRefPlayerHitboxPart(EntityRef value) { return value._type != EntityTypes.PlayerHitboxPart ? default(EntityRefPlayerHitboxPart) : new EntityRefPlayerHitboxPart { _index = value._index, _version = value._version }; }
  }

  [StructLayout(LayoutKind.Sequential)]
  public unsafe struct PlayerHitboxPart {
    /// <summary>
    /// 56 slots, the same as DestructionPiece.
    /// </summary>
    public const Int32 MAX_COUNT = 56;
    internal Entity _entity;
    public EntityRef EntityRef { get { return _entity._ref; } }
    public Int32 EntityIndex { get { return _entity._ref._index; } }
    /// <summary>
    /// Only a transform and its fields; GetLocalTime and GetTeamID return null for this kind.
    /// </summary>
    public Transform2D Transform2D;
    public PlayerHitboxPartFields Fields;
  }

  public unsafe struct PlayerHitboxPartIterator {
    /// <summary>
    /// Like every iterator here, it holds a raw pointer into the slot array, so it must not be used
    /// after that memory is gone.
    /// </summary>
    PlayerHitboxPart* _first;
    PlayerHitboxPart* _current;
    EntityFlags _mask;
    Int32 _index;
    public PlayerHitboxPartIterator(PlayerHitboxPart* first, EntityFlags mask) { _first = first; _current = null; _mask = mask; _index = -1; }
    public PlayerHitboxPart* Current { get { return _current; } }
    public Boolean Next() {
      while (++_index < PlayerHitboxPart.MAX_COUNT) {
        if ((_first[_index]._entity._flags & _mask) == EntityFlags.Active) { _current = _first + _index; return true; }
      }
      _current = null;
      return false;
    }
  }

  [Serializable]
  [StructLayout(LayoutKind.Sequential)]
  public struct EntityRefBulletRipple {
    internal Int32 _index;
    internal Int32 _version;
    public static implicit operator EntityRef(EntityRefBulletRipple value) { return new EntityRef { _index = value._index, _version = value._version, _type = EntityTypes.BulletRipple }; }
    public static explicit operator EntityRefBulletRipple(EntityRef value) { return value._type != EntityTypes.BulletRipple ? default(EntityRefBulletRipple) : new EntityRefBulletRipple { _index = value._index, _version = value._version }; }
  }

  [StructLayout(LayoutKind.Sequential)]
  public unsafe struct BulletRipple {
    /// <summary>
    /// Fifty slots, equal in count to the Bullet slots.
    /// </summary>
    public const Int32 MAX_COUNT = 50;
    internal Entity _entity;
    public EntityRef EntityRef { get { return _entity._ref; } }
    public Int32 EntityIndex { get { return _entity._ref._index; } }
    /// <summary>
    /// The kind has no Transform2D, so GetTransform2DOrDefault returns the default transform for
    /// it.
    /// </summary>
    public BulletRippleFields Fields;
  }

  public unsafe struct BulletRippleIterator {
    BulletRipple* _first;
    BulletRipple* _current;
    EntityFlags _mask;
    Int32 _index;
    public BulletRippleIterator(BulletRipple* first, EntityFlags mask) { _first = first; _current = null; _mask = mask; _index = -1; }
    public BulletRipple* Current { get { return _current; } }
    public Boolean Next() {
      while (++_index < BulletRipple.MAX_COUNT) {
        if ((_first[_index]._entity._flags & _mask) == EntityFlags.Active) { _current = _first + _index; return true; }
      }
      _current = null;
      return false;
    }
  }

  [Serializable]
  [StructLayout(LayoutKind.Sequential)]
  public struct EntityRefSlowmotionSoundEffect {
    internal Int32 _index;
    internal Int32 _version;
    public static implicit operator EntityRef(EntityRefSlowmotionSoundEffect value) { return new EntityRef { _index = value._index, _version = value._version, _type = EntityTypes.SlowmotionSoundEffect }; }
    public static explicit operator EntityRefSlowmotionSoundEffect(EntityRef value) { return value._type != EntityTypes.SlowmotionSoundEffect ? default(EntityRefSlowmotionSoundEffect) : new EntityRefSlowmotionSoundEffect { _index = value._index, _version = value._version }; }
  }

  [StructLayout(LayoutKind.Sequential)]
  public unsafe struct SlowmotionSoundEffect {
    /// <summary>
    /// 120 slots, the largest kind; UpdateActiveEntities tests each of them on every call.
    /// </summary>
    public const Int32 MAX_COUNT = 120;
    internal Entity _entity;
    public EntityRef EntityRef { get { return _entity._ref; } }
    public Int32 EntityIndex { get { return _entity._ref._index; } }
    public Transform2D Transform2D;
    /// <summary>
    /// TimeSystem.ApplyTimeScales multiplies the sound's default pitch by this LocalTime's Scale.
    /// </summary>
    public LocalTime LocalTime;
    public LifeSpan LifeSpan;
    /// <summary>
    /// TransformParent appears elsewhere only on MovingPlatformCollider.
    /// </summary>
    public TransformParent TransformParent;
    public SlowmotionSoundEffectFields Fields;
  }

  public unsafe struct SlowmotionSoundEffectIterator {
    SlowmotionSoundEffect* _first;
    SlowmotionSoundEffect* _current;
    EntityFlags _mask;
    Int32 _index;
    public SlowmotionSoundEffectIterator(SlowmotionSoundEffect* first, EntityFlags mask) { _first = first; _current = null; _mask = mask; _index = -1; }
    public SlowmotionSoundEffect* Current { get { return _current; } }
    public Boolean Next() {
      while (++_index < SlowmotionSoundEffect.MAX_COUNT) {
        if ((_first[_index]._entity._flags & _mask) == EntityFlags.Active) { _current = _first + _index; return true; }
      }
      _current = null;
      return false;
    }
  }

  [Serializable]
  [StructLayout(LayoutKind.Sequential)]
  public struct EntityRefSlowmotionParticleEffect {
    internal Int32 _index;
    internal Int32 _version;
    public static implicit operator EntityRef(EntityRefSlowmotionParticleEffect value) { return new EntityRef { _index = value._index, _version = value._version, _type = EntityTypes.SlowmotionParticleEffect }; }
    public static explicit operator EntityRefSlowmotionParticleEffect(EntityRef value) { return value._type != EntityTypes.SlowmotionParticleEffect ? default(EntityRefSlowmotionParticleEffect) : new EntityRefSlowmotionParticleEffect { _index = value._index, _version = value._version }; }
  }

  [StructLayout(LayoutKind.Sequential)]
  public unsafe struct SlowmotionParticleEffect {
    /// <summary>
    /// Sixty slots, half as many as the sound effects.
    /// </summary>
    public const Int32 MAX_COUNT = 60;
    internal Entity _entity;
    public EntityRef EntityRef { get { return _entity._ref; } }
    public Int32 EntityIndex { get { return _entity._ref._index; } }
    public Transform2D Transform2D;
    /// <summary>
    /// Its Scale becomes the simulationSpeed of each particle system in TimeSystem.ApplyTimeScales.
    /// </summary>
    public LocalTime LocalTime;
    public LifeSpan LifeSpan;
    public SlowmotionParticleEffectFields Fields;
  }

  public unsafe struct SlowmotionParticleEffectIterator {
    SlowmotionParticleEffect* _first;
    SlowmotionParticleEffect* _current;
    EntityFlags _mask;
    Int32 _index;
    public SlowmotionParticleEffectIterator(SlowmotionParticleEffect* first, EntityFlags mask) { _first = first; _current = null; _mask = mask; _index = -1; }
    public SlowmotionParticleEffect* Current { get { return _current; } }
    public Boolean Next() {
      while (++_index < SlowmotionParticleEffect.MAX_COUNT) {
        if ((_first[_index]._entity._flags & _mask) == EntityFlags.Active) { _current = _first + _index; return true; }
      }
      _current = null;
      return false;
    }
  }

  [Serializable]
  [StructLayout(LayoutKind.Sequential)]
  public struct EntityRefDecoil {
    internal Int32 _index;
    internal Int32 _version;
    public static implicit operator EntityRef(EntityRefDecoil value) { return new EntityRef { _index = value._index, _version = value._version, _type = EntityTypes.Decoil }; }
    public static explicit operator EntityRefDecoil(EntityRef value) { return value._type != EntityTypes.Decoil ? default(EntityRefDecoil) : new EntityRefDecoil { _index = value._index, _version = value._version }; }
  }

  [StructLayout(LayoutKind.Sequential)]
  public unsafe struct Decoil {
    public const Int32 MAX_COUNT = 25;
    internal Entity _entity;
    public EntityRef EntityRef { get { return _entity._ref; } }
    public Int32 EntityIndex { get { return _entity._ref._index; } }
    public Transform2D Transform2D;
    public LocalTime LocalTime;
    /// <summary>
    /// LifeSpan is shared with the two slow-motion effect kinds.
    /// </summary>
    public LifeSpan LifeSpan;
    public DecoilFields Fields;
  }

  public unsafe struct DecoilIterator {
    Decoil* _first;
    Decoil* _current;
    EntityFlags _mask;
    Int32 _index;
    public DecoilIterator(Decoil* first, EntityFlags mask) { _first = first; _current = null; _mask = mask; _index = -1; }
    public Decoil* Current { get { return _current; } }
    public Boolean Next() {
      while (++_index < Decoil.MAX_COUNT) {
        if ((_first[_index]._entity._flags & _mask) == EntityFlags.Active) { _current = _first + _index; return true; }
      }
      _current = null;
      return false;
    }
  }

  [Serializable]
  [StructLayout(LayoutKind.Sequential)]
  public struct EntityRefIcicle {
    internal Int32 _index;
    internal Int32 _version;
    public static implicit operator EntityRef(EntityRefIcicle value) { return new EntityRef { _index = value._index, _version = value._version, _type = EntityTypes.Icicle }; }
    public static explicit operator EntityRefIcicle(EntityRef value) { return value._type != EntityTypes.Icicle ? default(EntityRefIcicle) : new EntityRefIcicle { _index = value._index, _version = value._version }; }
  }

  [StructLayout(LayoutKind.Sequential)]
  public unsafe struct Icicle {
    /// <summary>
    /// 27 slots; LocalComponents keeps one LocalIcicle per slot and picks it by the reference's
    /// index.
    /// </summary>
    public const Int32 MAX_COUNT = 27;
    internal Entity _entity;
    public EntityRef EntityRef { get { return _entity._ref; } }
    public Int32 EntityIndex { get { return _entity._ref._index; } }
    public Transform2D Transform2D;
    public Quantum.Core.DynamicBody DynamicBody;
    /// <summary>
    /// Icicle is the only kind with both a DynamicWall and a TeamID, so both GetDynamicWall and
    /// GetTeamID return pointers for it.
    /// </summary>
    public DynamicWall DynamicWall;
    public DangerTrigger DangerTrigger;
    public DeathTrigger DeathTrigger;
    public LocalTime LocalTime;
    public TeamID TeamID;
    public IcicleFields Fields;
  }

  public unsafe struct IcicleIterator {
    Icicle* _first;
    Icicle* _current;
    EntityFlags _mask;
    Int32 _index;
    public IcicleIterator(Icicle* first, EntityFlags mask) { _first = first; _current = null; _mask = mask; _index = -1; }
    public Icicle* Current { get { return _current; } }
    public Boolean Next() {
      while (++_index < Icicle.MAX_COUNT) {
        if ((_first[_index]._entity._flags & _mask) == EntityFlags.Active) { _current = _first + _index; return true; }
      }
      _current = null;
      return false;
    }
  }

  [Serializable]
  [StructLayout(LayoutKind.Sequential)]
  public struct EntityRefFlyer {
    internal Int32 _index;
    internal Int32 _version;
    public static implicit operator EntityRef(EntityRefFlyer value) { return new EntityRef { _index = value._index, _version = value._version, _type = EntityTypes.Flyer }; }
    public static explicit operator EntityRefFlyer(EntityRef value) { return value._type != EntityTypes.Flyer ? default(EntityRefFlyer) : new EntityRefFlyer { _index = value._index, _version = value._version }; }
  }

  [StructLayout(LayoutKind.Sequential)]
  public unsafe struct Flyer {
    /// <summary>
    /// Ten slots, as for Jumper and Walker.
    /// </summary>
    public const Int32 MAX_COUNT = 10;
    internal Entity _entity;
    public EntityRef EntityRef { get { return _entity._ref; } }
    public Int32 EntityIndex { get { return _entity._ref._index; } }
    public Transform2D Transform2D;
    public Quantum.Core.DynamicBody DynamicBody;
    public LocalTime LocalTime;
    public Enemy Enemy;
    public TeamID TeamID;
    public DeathTrigger DeathTrigger;
    public DangerTrigger DangerTrigger;
    /// <summary>
    /// Flyer, Jumper, Bomb and Walker share the same component list in the same order and differ
    /// only in their Fields struct.
    /// </summary>
    public FlyerFields Fields;
  }

  public unsafe struct FlyerIterator {
    Flyer* _first;
    Flyer* _current;
    EntityFlags _mask;
    Int32 _index;
    public FlyerIterator(Flyer* first, EntityFlags mask) { _first = first; _current = null; _mask = mask; _index = -1; }
    public Flyer* Current { get { return _current; } }
    public Boolean Next() {
      while (++_index < Flyer.MAX_COUNT) {
        if ((_first[_index]._entity._flags & _mask) == EntityFlags.Active) { _current = _first + _index; return true; }
      }
      _current = null;
      return false;
    }
  }

  [Serializable]
  [StructLayout(LayoutKind.Sequential)]
  public struct EntityRefJumper {
    internal Int32 _index;
    internal Int32 _version;
    public static implicit operator EntityRef(EntityRefJumper value) { return new EntityRef { _index = value._index, _version = value._version, _type = EntityTypes.Jumper }; }
    public static explicit operator EntityRefJumper(EntityRef value) { return value._type != EntityTypes.Jumper ? default(EntityRefJumper) : new EntityRefJumper { _index = value._index, _version = value._version }; }
  }

  [StructLayout(LayoutKind.Sequential)]
  public unsafe struct Jumper {
    public const Int32 MAX_COUNT = 10;
    internal Entity _entity;
    public EntityRef EntityRef { get { return _entity._ref; } }
    public Int32 EntityIndex { get { return _entity._ref._index; } }
    public Transform2D Transform2D;
    public Quantum.Core.DynamicBody DynamicBody;
    public LocalTime LocalTime;
    /// <summary>
    /// Makes GetEnemy return a pointer for jumpers.
    /// </summary>
    public Enemy Enemy;
    public TeamID TeamID;
    public DeathTrigger DeathTrigger;
    public DangerTrigger DangerTrigger;
    public JumperFields Fields;
  }

  public unsafe struct JumperIterator {
    Jumper* _first;
    Jumper* _current;
    EntityFlags _mask;
    Int32 _index;
    public JumperIterator(Jumper* first, EntityFlags mask) { _first = first; _current = null; _mask = mask; _index = -1; }
    public Jumper* Current { get { return _current; } }
    public Boolean Next() {
      while (++_index < Jumper.MAX_COUNT) {
        if ((_first[_index]._entity._flags & _mask) == EntityFlags.Active) { _current = _first + _index; return true; }
      }
      _current = null;
      return false;
    }
  }

  [Serializable]
  [StructLayout(LayoutKind.Sequential)]
  public struct EntityRefBomb {
    internal Int32 _index;
    internal Int32 _version;
    public static implicit operator EntityRef(EntityRefBomb value) { return new EntityRef { _index = value._index, _version = value._version, _type = EntityTypes.Bomb }; }
    public static explicit operator EntityRefBomb(EntityRef value) { return value._type != EntityTypes.Bomb ? default(EntityRefBomb) : new EntityRefBomb { _index = value._index, _version = value._version }; }
  }

  [StructLayout(LayoutKind.Sequential)]
  public unsafe struct Bomb {
    /// <summary>
    /// Twenty slots, twice as many as each of the other enemy kinds.
    /// </summary>
    public const Int32 MAX_COUNT = 20;
    internal Entity _entity;
    public EntityRef EntityRef { get { return _entity._ref; } }
    public Int32 EntityIndex { get { return _entity._ref._index; } }
    public Transform2D Transform2D;
    public Quantum.Core.DynamicBody DynamicBody;
    public LocalTime LocalTime;
    public Enemy Enemy;
    public TeamID TeamID;
    public DeathTrigger DeathTrigger;
    public DangerTrigger DangerTrigger;
    public BombFields Fields;
  }

  public unsafe struct BombIterator {
    Bomb* _first;
    Bomb* _current;
    EntityFlags _mask;
    Int32 _index;
    public BombIterator(Bomb* first, EntityFlags mask) { _first = first; _current = null; _mask = mask; _index = -1; }
    public Bomb* Current { get { return _current; } }
    public Boolean Next() {
      while (++_index < Bomb.MAX_COUNT) {
        if ((_first[_index]._entity._flags & _mask) == EntityFlags.Active) { _current = _first + _index; return true; }
      }
      _current = null;
      return false;
    }
  }

  [Serializable]
  [StructLayout(LayoutKind.Sequential)]
  public struct EntityRefWalker {
    internal Int32 _index;
    internal Int32 _version;
    public static implicit operator EntityRef(EntityRefWalker value) { return new EntityRef { _index = value._index, _version = value._version, _type = EntityTypes.Walker }; }
    public static explicit operator EntityRefWalker(EntityRef value) { return value._type != EntityTypes.Walker ? default(EntityRefWalker) : new EntityRefWalker { _index = value._index, _version = value._version }; }
  }

  [StructLayout(LayoutKind.Sequential)]
  public unsafe struct Walker {
    /// <summary>
    /// Ten slots; Walker is the last enemy kind LocalComponents scans before spawners.
    /// </summary>
    public const Int32 MAX_COUNT = 10;
    internal Entity _entity;
    public EntityRef EntityRef { get { return _entity._ref; } }
    public Int32 EntityIndex { get { return _entity._ref._index; } }
    public Transform2D Transform2D;
    public Quantum.Core.DynamicBody DynamicBody;
    public LocalTime LocalTime;
    public Enemy Enemy;
    public TeamID TeamID;
    public DeathTrigger DeathTrigger;
    public DangerTrigger DangerTrigger;
    public WalkerFields Fields;
  }

  public unsafe struct WalkerIterator {
    Walker* _first;
    Walker* _current;
    EntityFlags _mask;
    Int32 _index;
    public WalkerIterator(Walker* first, EntityFlags mask) { _first = first; _current = null; _mask = mask; _index = -1; }
    public Walker* Current { get { return _current; } }
    public Boolean Next() {
      while (++_index < Walker.MAX_COUNT) {
        if ((_first[_index]._entity._flags & _mask) == EntityFlags.Active) { _current = _first + _index; return true; }
      }
      _current = null;
      return false;
    }
  }

  [Serializable]
  [StructLayout(LayoutKind.Sequential)]
  public struct EntityRefEnemySpawner {
    internal Int32 _index;
    internal Int32 _version;
    public static implicit operator EntityRef(EntityRefEnemySpawner value) { return new EntityRef { _index = value._index, _version = value._version, _type = EntityTypes.EnemySpawner }; }
    public static explicit operator EntityRefEnemySpawner(EntityRef value) { return value._type != EntityTypes.EnemySpawner ? default(EntityRefEnemySpawner) : new EntityRefEnemySpawner { _index = value._index, _version = value._version }; }
  }

  [StructLayout(LayoutKind.Sequential)]
  public unsafe struct EnemySpawner {
    public const Int32 MAX_COUNT = 9;
    internal Entity _entity;
    public EntityRef EntityRef { get { return _entity._ref; } }
    public Int32 EntityIndex { get { return _entity._ref._index; } }
    public Transform2D Transform2D;
    /// <summary>
    /// Has LocalTime and TeamID but no Enemy, so GetEnemy returns null for a spawner.
    /// </summary>
    public LocalTime LocalTime;
    public TeamID TeamID;
    public DeathTrigger DeathTrigger;
    /// <summary>
    /// BulletDestroyTrigger exists only on spawners.
    /// </summary>
    public BulletDestroyTrigger BulletDestroyTrigger;
    public DangerTrigger DangerTrigger;
    /// <summary>
    /// Player is the only other kind with a CameraTarget.
    /// </summary>
    public CameraTarget CameraTarget;
    public EnemySpawnerFields Fields;
  }

  public unsafe struct EnemySpawnerIterator {
    EnemySpawner* _first;
    EnemySpawner* _current;
    EntityFlags _mask;
    Int32 _index;
    public EnemySpawnerIterator(EnemySpawner* first, EntityFlags mask) { _first = first; _current = null; _mask = mask; _index = -1; }
    public EnemySpawner* Current { get { return _current; } }
    public Boolean Next() {
      while (++_index < EnemySpawner.MAX_COUNT) {
        if ((_first[_index]._entity._flags & _mask) == EntityFlags.Active) { _current = _first + _index; return true; }
      }
      _current = null;
      return false;
    }
  }

  [Serializable]
  [StructLayout(LayoutKind.Sequential)]
  public struct EntityRefSpecialLevelCollider {
    internal Int32 _index;
    internal Int32 _version;
    public static implicit operator EntityRef(EntityRefSpecialLevelCollider value) { return new EntityRef { _index = value._index, _version = value._version, _type = EntityTypes.SpecialLevelCollider }; }
    public static explicit operator EntityRefSpecialLevelCollider(EntityRef value) { return value._type != EntityTypes.SpecialLevelCollider ? default(EntityRefSpecialLevelCollider) : new EntityRefSpecialLevelCollider { _index = value._index, _version = value._version }; }
  }

  [StructLayout(LayoutKind.Sequential)]
  public unsafe struct SpecialLevelCollider {
    public const Int32 MAX_COUNT = 4;
    internal Entity _entity;
    public EntityRef EntityRef { get { return _entity._ref; } }
    public Int32 EntityIndex { get { return _entity._ref._index; } }
    public Transform2D Transform2D;
    public Quantum.Core.DynamicBody DynamicBody;
    /// <summary>
    /// One of three DynamicWall kinds; it has no LocalTime, so GetLocalTime returns null for it.
    /// </summary>
    public DynamicWall DynamicWall;
  }

  public unsafe struct SpecialLevelColliderIterator {
    SpecialLevelCollider* _first;
    SpecialLevelCollider* _current;
    EntityFlags _mask;
    Int32 _index;
    public SpecialLevelColliderIterator(SpecialLevelCollider* first, EntityFlags mask) { _first = first; _current = null; _mask = mask; _index = -1; }
    public SpecialLevelCollider* Current { get { return _current; } }
    public Boolean Next() {
      while (++_index < SpecialLevelCollider.MAX_COUNT) {
        if ((_first[_index]._entity._flags & _mask) == EntityFlags.Active) { _current = _first + _index; return true; }
      }
      _current = null;
      return false;
    }
  }

  [Serializable]
  [StructLayout(LayoutKind.Sequential)]
  public struct EntityRefMovingPlatform {
    internal Int32 _index;
    internal Int32 _version;
    public static implicit operator EntityRef(EntityRefMovingPlatform value) { return new EntityRef { _index = value._index, _version = value._version, _type = EntityTypes.MovingPlatform }; }
    public static explicit operator EntityRefMovingPlatform(EntityRef value) { return value._type != EntityTypes.MovingPlatform ? default(EntityRefMovingPlatform) : new EntityRefMovingPlatform { _index = value._index, _version = value._version }; }
  }

  [StructLayout(LayoutKind.Sequential)]
  public unsafe struct MovingPlatform {
    /// <summary>
    /// Five slots, against ten MovingPlatformCollider slots.
    /// </summary>
    public const Int32 MAX_COUNT = 5;
    internal Entity _entity;
    public EntityRef EntityRef { get { return _entity._ref; } }
    public Int32 EntityIndex { get { return _entity._ref._index; } }
    /// <summary>
    /// Has a Transform2D but no DynamicWall, so GetDynamicWall returns null for the platform
    /// itself.
    /// </summary>
    public Transform2D Transform2D;
    public MovingPlatformFields Fields;
  }

  public unsafe struct MovingPlatformIterator {
    MovingPlatform* _first;
    MovingPlatform* _current;
    EntityFlags _mask;
    Int32 _index;
    public MovingPlatformIterator(MovingPlatform* first, EntityFlags mask) { _first = first; _current = null; _mask = mask; _index = -1; }
    public MovingPlatform* Current { get { return _current; } }
    public Boolean Next() {
      while (++_index < MovingPlatform.MAX_COUNT) {
        if ((_first[_index]._entity._flags & _mask) == EntityFlags.Active) { _current = _first + _index; return true; }
      }
      _current = null;
      return false;
    }
  }

  [Serializable]
  [StructLayout(LayoutKind.Sequential)]
  public struct EntityRefMovingPlatformCollider {
    internal Int32 _index;
    internal Int32 _version;
    public static implicit operator EntityRef(EntityRefMovingPlatformCollider value) { return new EntityRef { _index = value._index, _version = value._version, _type = EntityTypes.MovingPlatformCollider }; }
    public static explicit operator EntityRefMovingPlatformCollider(EntityRef value) { return value._type != EntityTypes.MovingPlatformCollider ? default(EntityRefMovingPlatformCollider) : new EntityRefMovingPlatformCollider { _index = value._index, _version = value._version }; }
  }

  [StructLayout(LayoutKind.Sequential)]
  public unsafe struct MovingPlatformCollider {
    public const Int32 MAX_COUNT = 10;
    internal Entity _entity;
    public EntityRef EntityRef { get { return _entity._ref; } }
    public Int32 EntityIndex { get { return _entity._ref._index; } }
    public Transform2D Transform2D;
    public Quantum.Core.DynamicBody DynamicBody;
    public DynamicWall DynamicWall;
    /// <summary>
    /// TransformParent and DynamicWall occur together only in this kind.
    /// </summary>
    public TransformParent TransformParent;
  }

  public unsafe struct MovingPlatformColliderIterator {
    MovingPlatformCollider* _first;
    MovingPlatformCollider* _current;
    EntityFlags _mask;
    Int32 _index;
    public MovingPlatformColliderIterator(MovingPlatformCollider* first, EntityFlags mask) { _first = first; _current = null; _mask = mask; _index = -1; }
    public MovingPlatformCollider* Current { get { return _current; } }
    public Boolean Next() {
      while (++_index < MovingPlatformCollider.MAX_COUNT) {
        // The last iterator; all of them differ only in slot type and in their MAX_COUNT bound.
        if ((_first[_index]._entity._flags & _mask) == EntityFlags.Active) { _current = _first + _index; return true; }
      }
      _current = null;
      return false;
    }
  }
}
