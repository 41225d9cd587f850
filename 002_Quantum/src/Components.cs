namespace Quantum {
  using System;
  using System.Runtime.CompilerServices;
  using System.Runtime.InteropServices;
  using Photon.Deterministic;

  [Serializable]
  public struct Transform2DOffset {
    public FPVector2 Position;
    public FP Rotation;
  }

  /// <summary>
  /// A trigger or collider shape: a circle when Radius is set, else a box of half size Extends,
  /// moved by Offset from its entity.
  /// </summary>
  [Serializable]
  public struct Collider2D {
    public FPVector2 Extends;
    public FPVector2 Offset;
    public FP Radius;

    public static Collider2D CreateCircle(FP radius) {
      return new Collider2D { Radius = radius };
    }

    public Boolean HasArea() {
      return Radius > 0 || (Extends.X > 0 && Extends.Y > 0);
    }

    public void Reset() {
      this = default(Collider2D);
    }
  }

  /// <summary>
  /// An entity's own clock; TimeSystem scales its advance by Scale (the slow-motion or the default
  /// scale).
  /// </summary>
  public struct LocalTime {
    public FP Time;
    public FP Scale;
    public FP DefaultTimeScale;
    public FP SlomotionTimeScale;

    public void Reset() {
      Time = 0;
      DefaultTimeScale = FP._1;
      SlomotionTimeScale = FP._0_20;
      Scale = FP._1;
    }
  }

  public struct CameraTarget {
    public FPVector2 Velocity;
    public FPBounds2D TightBounds;
    public FPBounds2D NormalBounds;
  }

  public unsafe struct PlayerSkin {
    public Int32 BaseSkinID;
    public Int32 SubSkinID;
    public Int32 ColorID;
    public fixed Char Name[Constants.MAX_NAME_LENGTH];
    public Int32 NameLength;
  }

  public unsafe struct BulletComponent {
    [InlineArray(Constants.MAX_TRAIL_POSITIONS)]
    public struct _PositionsArray_ {
      FPVector2 _element0;
    }

    [InlineArray(Constants.MAX_TRAILSEGMENT_INDICIES)]
    public struct _SegmentIndiciesArray_ {
      Int32 _element0;
    }

    AssetRefBulletSetting _Settings;
    public EntityRef ShooterID;
    public Int32 ColorID;
    public FPVector2 Velocity;
    public Int32 WallBounceLeft;
    public FP RippleDistance;
    public Int32 PositionCount;
    _PositionsArray_ _Positions;
    public Int32 SegmentIndexCount;
    _SegmentIndiciesArray_ _SegmentIndicies;

    public BulletSetting Settings { get { return _Settings.Instance; } set { _Settings = value; } }

    public FPVector2* Positions(Int32 index) {
      return (FPVector2*)Unsafe.AsPointer(ref _Positions) + index;
    }

    public Int32* SegmentIndicies(Int32 index) {
      return (Int32*)Unsafe.AsPointer(ref _SegmentIndicies) + index;
    }
  }

  public struct TeamID {
    public Int32 ID;
  }

  public struct PlayerDeath {
    public DeathState State;
    public FP LastStateChange;
  }

  public struct PlayerHitbox {
    public Collider2D Trigger;
  }

  public struct Score {
    public Int32 EnemyKillCount;
    public Int32 KillCount;
  }

  public struct AnimationState {
    public CharacterAnimationType Type;
    public Int32 StarFrameIndex;
    public Int32 EndFrameIndex;
    public FP FrameInterpolation;
  }

  public struct PlayerAnimation {
    public AnimationState Current;
    public AnimationState Previous;
    public FP MixPercentage;
    public Boolean Direction;
    /// <summary>Seconds the current animation has played.</summary>
    public FP Time;
  }

  public struct SlowmotionCircle {
    public Boolean Disabled;
    public Boolean IsActive;
    public Collider2D Trigger;
    public FP RadiusSqr;
  }

  public struct DangerTrigger {
    public Boolean Disabled;
    public Boolean SlowOwnEntityID;
    public Boolean SlowOwnTeamID;
    public EntityRef Owner;
    public Collider2D Trigger;
  }

  public struct DeathTrigger {
    public Collider2D Trigger;
  }

  public struct BulletDestroyTrigger {
    public Collider2D Trigger;
    public Boolean Silent;
  }

  public struct EnemyShooting {
    AssetRefEnemyShootSettings _Settings;
    public EnemyShootingState State;
    public FP LastStateChange;
    public FP LastShot;

    public EnemyShootSettings Settings { get { return _Settings.Instance; } set { _Settings = value; } }
  }

  public struct Enemy {
    AssetRefEnemySettings _Settings;
    public Int32 Health;
    public FP StunnEndTime;
    public FP InvincibleEndTime;

    public EnemySettings Settings { get { return _Settings.Instance; } set { _Settings = value; } }
  }

  public struct DynamicWall {
    public WallType Type;
  }

  public struct Portal {
    public Transform2D Transform;
    public FPBounds2D InnerCameraTarget;
    public FPBounds2D OuterCameraTarget;
    /// <summary>Where the portal takes entities in, relative to its position.</summary>
    public FPBounds2D Collider;
    /// <summary>The portal rides the moving platform of that settings index.</summary>
    public Boolean OnMovingPlatform;
    public Int32 MovingPlatform;
  }

  /// <summary>
  /// The entity is destroyed once its local time (or the global time) reaches EndTime.
  /// </summary>
  public struct LifeSpan {
    public FP EndTime;
  }

  /// <summary>
  /// The player's ammunition and the local time of its next possible shot.
  /// </summary>
  public struct Shots {
    public Int32 Count;
    public FP NextShotTime;
  }

  public struct RespawnableAmmunition {
    public Boolean Enabled;
    public FP RespawnTime;
  }

  public struct Destruction {
    public FP AngularVelocity;
  }

  // Components named by the generated filters and defaults.
  public struct RaycastMovement { }
  public struct LineSegment { }
  /// <summary>InPortal: inside a portal since the last teleport, so it is not sent back.</summary>
  public struct Teleportable { public Boolean InPortal; }
  public struct EnemyTarget { }
  /// <summary>The child is placed at Offset in its parent's space.</summary>
  public struct TransformParent {
    public EntityRef Parent;
    public Transform2D Offset;
  }

  /// <summary>
  /// What the player touched after its last move: ground, a climbable wall or a ledge on a side
  /// (1 right, -1 left), and the falling speed it landed with in this frame.
  /// </summary>
  public struct PlayerCollisionState {
    public Boolean Grounded;
    public Int32 WallDirection;
    public Int32 LedgeDirection;
    public FP LandingSpeed;
  }

  public struct PlayerMovement {
    public FPVector2 Velocity;
    public MovementMode Mode;
    public DuckState DuckState;
    public PlayerCollisionState Contact;
    public Int32 AirJumpCount;
    public Boolean DashAvailable;
    public FP DashStartTime;
    public FPVector2 DashDirection;
    public Int32 SlideDirection;
    public FP LastGroundSlideTime;
    public FP WallJumpTime;
    public Int32 LedgeDirection;
    public FP LedgeJumpEndTime;
    public Boolean JumpReleased;
  }

  public struct PlayerFields {
    public PlayerRef PlayerRef;
  }

  public unsafe struct TeleporterFields {
    [InlineArray(2)]
    public struct _PortalsArray_ {
      Portal _element0;
    }

    _PortalsArray_ _Portals;

    public Int32 PortalsSize { get { return 2; } }

    public Portal* Portals(Int32 index) {
      return (Portal*)Unsafe.AsPointer(ref _Portals) + index;
    }
  }

  public struct BombFields {
    public FP LastBounce;
  }

  public struct FlyerFields {
    public FlyerState State;
    public FPVector2 Target;
  }

  public struct JumperFields {
    public JumperState State;
    public FP StateStart;
  }

  public struct EnemySpawnerFields {
    AssetRefEnemySettings _Settings;
    public EntityRef SpawnedEnemy;

    public EnemySettings Settings { get { return _Settings.Instance; } set { _Settings = value; } }
  }

  public struct SlowmotionSoundEffectFields {
    public AssetRefSoundEffect SoundEffect;
  }

  public struct SlowmotionParticleEffectFields {
    public AssetRefParticleEffect ParticleEffect;
    public Int32 ColorID;
  }

  public struct DecoilFields {
    public AssetRefDecoilEffect DecoilEffect;
  }

  public struct MovingPlatformFields {
    public Int32 SettingsIndex;
  }
}
