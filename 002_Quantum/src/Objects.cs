/*
 * Declares pointer-pair structs that each bind an entity pointer to one of its components, plain
 * field bundles for destruction pieces, hitbox parts, icicles and walkers, two serializable shape
 * types, and a holder of typed static fields. The pointer structs share one fixed memory layout,
 * with the Entity pointer always first. The field bundles hold only values and entity references,
 * so copying one copies its whole state; PolygonColliderPoints is the exception, because its array
 * is shared between copies. The _default_ struct gathers one static field per type, each starting
 * at that type's default value.
 */
namespace Quantum {
  using System;
  using System.Runtime.InteropServices;
  using Photon.Deterministic;
  using Physics2D;
  using Core;
  using Quantum.Retimed.Assets;

  /// <summary>
  /// Sequential layout keeps the fields in declaration order and Pack = 4 caps their alignment at 4
  /// bytes; every filter struct in this file repeats these attributes with an Entity pointer
  /// declared first, so that pointer sits at offset 0 in each of them.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, Pack = 4)]
  unsafe public struct EnemyShootingFilter {
    public Quantum.Entity* Entity;
    public Quantum.EnemyShooting* EnemyShooting;
  }

  /// <summary>
  /// Same shape as the filter above with the second pointer aimed at Enemy; on a 64-bit process a
  /// two-pointer filter takes 8 + 8 = 16 bytes with no padding.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, Pack = 4)]
  unsafe public struct EnemyFilter {
    public Quantum.Entity* Entity;
    public Quantum.Enemy* Enemy;
  }

  [StructLayout(LayoutKind.Sequential, Pack = 4)]
  unsafe public struct EnemyTargetFilter {
    public Quantum.Entity* Entity;
    public Quantum.EnemyTarget* EnemyTarget;
  }

  [StructLayout(LayoutKind.Sequential, Pack = 4)]
  unsafe public struct ScoreFilter {
    public Quantum.Entity* Entity;
    public Quantum.Score* Score;
  }

  [StructLayout(LayoutKind.Sequential, Pack = 4)]
  unsafe public struct RespawnableAmmunitionFilter {
    public Quantum.Entity* Entity;
    public Quantum.RespawnableAmmunition* RespawnableAmmunition;
  }

  [StructLayout(LayoutKind.Sequential, Pack = 4)]
  unsafe public struct DynamicWallFilter {
    public Quantum.Entity* Entity;
    public Quantum.DynamicWall* DynamicWall;
  }

  [StructLayout(LayoutKind.Sequential, Pack = 4)]
  unsafe public struct TeleportableFilter {
    public Quantum.Entity* Entity;
    public Quantum.Teleportable* Teleportable;
  }

  [StructLayout(LayoutKind.Sequential, Pack = 4)]
  unsafe public struct TeamIDFilter {
    public Quantum.Entity* Entity;
    public Quantum.TeamID* TeamID;
  }

  [StructLayout(LayoutKind.Sequential, Pack = 4)]
  unsafe public struct Transform2DVerticalFilter {
    public Quantum.Entity* Entity;
    public Quantum.Transform2DVertical* Transform2DVertical;
  }

  [StructLayout(LayoutKind.Sequential, Pack = 4)]
  unsafe public struct Transform3DFilter {
    public Quantum.Entity* Entity;
    public Quantum.Transform3D* Transform3D;
  }

  /// <summary>
  /// The second pointer here is Quantum.Core.DynamicBody from the Core namespace rather than a game
  /// type, as with the DynamicBody3D and NavMeshAgent filters that follow.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, Pack = 4)]
  unsafe public struct DynamicBodyFilter {
    public Quantum.Entity* Entity;
    public Quantum.Core.DynamicBody* DynamicBody;
  }

  [StructLayout(LayoutKind.Sequential, Pack = 4)]
  unsafe public struct DynamicBody3DFilter {
    public Quantum.Entity* Entity;
    public Quantum.Core.DynamicBody3D* DynamicBody3D;
  }

  [StructLayout(LayoutKind.Sequential, Pack = 4)]
  unsafe public struct PlayerHitboxFilter {
    public Quantum.Entity* Entity;
    public Quantum.PlayerHitbox* PlayerHitbox;
  }

  [StructLayout(LayoutKind.Sequential, Pack = 4)]
  unsafe public struct Transform2DFilter {
    public Quantum.Entity* Entity;
    public Quantum.Transform2D* Transform2D;
  }

  [StructLayout(LayoutKind.Sequential, Pack = 4)]
  unsafe public struct NavMeshAgentFilter {
    public Quantum.Entity* Entity;
    public Quantum.Core.NavMeshAgent* NavMeshAgent;
  }

  /// <summary>
  /// Holds only the Entity pointer and no component pointer, so it is half the size of the
  /// two-pointer filters, 8 bytes on a 64-bit process.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, Pack = 4)]
  unsafe public struct EntityFilter {
    public Quantum.Entity* Entity;
  }

  [StructLayout(LayoutKind.Sequential, Pack = 4)]
  unsafe public struct DeathTriggerFilter {
    public Quantum.Entity* Entity;
    public Quantum.DeathTrigger* DeathTrigger;
  }

  [StructLayout(LayoutKind.Sequential, Pack = 4)]
  unsafe public struct DestructionFilter {
    public Quantum.Entity* Entity;
    public Quantum.Destruction* Destruction;
  }

  [StructLayout(LayoutKind.Sequential, Pack = 4)]
  unsafe public struct LocalTimeFilter {
    public Quantum.Entity* Entity;
    public Quantum.LocalTime* LocalTime;
  }

  [StructLayout(LayoutKind.Sequential, Pack = 4)]
  unsafe public struct LifeSpanFilter {
    public Quantum.Entity* Entity;
    public Quantum.LifeSpan* LifeSpan;
  }

  [StructLayout(LayoutKind.Sequential, Pack = 4)]
  unsafe public struct PlayerMovementFilter {
    public Quantum.Entity* Entity;
    public Quantum.PlayerMovement* PlayerMovement;
  }

  [StructLayout(LayoutKind.Sequential, Pack = 4)]
  unsafe public struct RaycastMovementFilter {
    public Quantum.Entity* Entity;
    public Quantum.RaycastMovement* RaycastMovement;
  }

  [StructLayout(LayoutKind.Sequential, Pack = 4)]
  unsafe public struct ShotsFilter {
    public Quantum.Entity* Entity;
    public Quantum.Shots* Shots;
  }

  [StructLayout(LayoutKind.Sequential, Pack = 4)]
  unsafe public struct PlayerDeathFilter {
    public Quantum.Entity* Entity;
    public Quantum.PlayerDeath* PlayerDeath;
  }

  [StructLayout(LayoutKind.Sequential, Pack = 4)]
  unsafe public struct PrefabFilter {
    public Quantum.Entity* Entity;
    public Quantum.Prefab* Prefab;
  }

  [StructLayout(LayoutKind.Sequential, Pack = 4)]
  unsafe public struct PlayerSkinFilter {
    public Quantum.Entity* Entity;
    public Quantum.PlayerSkin* PlayerSkin;
  }

  [StructLayout(LayoutKind.Sequential, Pack = 4)]
  unsafe public struct PlayerAnimationFilter {
    public Quantum.Entity* Entity;
    public Quantum.PlayerAnimation* PlayerAnimation;
  }

  [StructLayout(LayoutKind.Sequential, Pack = 4)]
  unsafe public struct SlowmotionCircleFilter {
    public Quantum.Entity* Entity;
    public Quantum.SlowmotionCircle* SlowmotionCircle;
  }

  [StructLayout(LayoutKind.Sequential, Pack = 4)]
  unsafe public struct TransformParentFilter {
    public Quantum.Entity* Entity;
    public Quantum.TransformParent* TransformParent;
  }

  /// <summary>
  /// Holds values only, so assigning it to another variable copies all seven fields, including the
  /// three transforms.
  /// </summary>
  public struct DestructionPieceFields {
    public Quantum.Transform2D RootOffset;
    public Quantum.Transform2D StartPosition;
    public Quantum.Transform2D EndPosition;
    /// <summary>
    /// FP is the fixed-point number type from Photon.Deterministic, so a time stored here gives the
    /// same arithmetic results on every machine, unlike float.
    /// </summary>
    public FP StartTime;
    /// <summary>
    /// Typed as EntityRefPlayer, so only a reference meant for Player entities fits here, unlike
    /// the untyped EntityRef fields in IcicleFields.
    /// </summary>
    public Quantum.EntityRefPlayer Parent;
    public Int32 PieceID;
    public Int32 Hash;
  }

  public struct PlayerHitboxPartFields {
    /// <summary>
    /// Like Parent in DestructionPieceFields, this reference is limited to Player entities; Index
    /// is a plain Int32 and nothing in this struct checks it against the bone list.
    /// </summary>
    public Quantum.EntityRefPlayer Player;
    /// <summary>
    /// Index into the skin's HitboxBones.
    /// </summary>
    public Int32 Index;
  }

  /// <summary>
  /// Mixes motion data, a state and two untyped entity references; no field is an array or class,
  /// so a copy carries every value.
  /// </summary>
  public struct IcicleFields {
    public FPVector2 StartPosition;
    public FP Speed;
    public FP NextStateChange;
    /// <summary>
    /// A zeroed struct starts in IcicleState.Start, the value-0 member; EnumCount, which is 5,
    /// follows the five real states.
    /// </summary>
    public Quantum.IcicleState State;
    /// <summary>
    /// Bullet and ShooterID are plain EntityRef, so either accepts a reference to any entity kind;
    /// the type does not tie them to Bullet or Player entities.
    /// </summary>
    public Quantum.EntityRef Bullet;
    public Quantum.EntityRef ShooterID;
    public Int32 ColorID;
    public FP ImpactDirection;
    public FPVector2 ImpactPosition;
    public Boolean HitByBullet;
  }

  /// <summary>
  /// A zeroed struct leaves State at 0, which names none of Walk = 1, Jump = 2 or Charge = 4, so a
  /// switch on State meets an unnamed value until one is assigned.
  /// </summary>
  public struct WalkerFields {
    public Quantum.WalkerState State;
    public Int32 WalkDirection;
    public Int32 CurrentWalkerTriggerIndex;
    public Int32 LastWalkerTriggerIndex;
    public Int32 JumpIndex;
    public FP ActionStartTime;
    public Int32 ChargeBouncesLeft;
    public Boolean InAir;
    /// <summary>
    /// Typed to SlowmotionSoundEffect entities, the EntityTypes member with value 8.
    /// </summary>
    public Quantum.EntityRefSlowmotionSoundEffect RunSound;
    public FPVector2 LastWalkerStepSound;
  }

  /// <summary>
  /// Marked Serializable, unlike the field bundles above; its WallType is a flag set, so one shape
  /// can carry several behaviors at once, for example Bounce | NonClimable = 4 + 16 = 20.
  /// </summary>
  [System.Serializable]
  public struct DynamicShapeOffset {
    public Quantum.WallType WallType;
    public Quantum.DynamicShapeConfig Shape;
    public FPVector2 Offset;
    public FP RotationOffset;
  }

  /// <summary>
  /// The array is a reference, so copying this struct shares one array between the copies, and a
  /// default instance holds null rather than an empty array.
  /// </summary>
  [System.Serializable]
  public struct PolygonColliderPoints {
    public FPVector2[] Points;
  }

  /// <summary>
  /// Each static field is shared program-wide and starts at its type's default: enums at 0, such as
  /// EGameState.MainMenu and ScoreType.Single, reference types at null, and structs with all fields
  /// zeroed.
  /// </summary>
  public struct _default_ {
    public static LevelData LevelData;
    public static SoundEffect SoundEffect;
    public static ParticleEffect ParticleEffect;
    public static DecoilEffect DecoilEffect;
    public static EffectRegionSetting EffectRegionSetting;
    public static EnemySettings EnemySettings;
    public static EnemyShootSettings EnemyShootSettings;
    public static LevelCollider LevelCollider;
    public static RaycastMovementSettings RaycastMovementSettings;
    public static BulletSetting BulletSetting;
    public static LocalTime LocalTime;
    public static LifeSpan LifeSpan;
    /// <summary>
    /// MovementMode and DuckState start at Ground and None, their value-0 members.
    /// </summary>
    public static MovementMode MovementMode;
    public static DuckState DuckState;
    public static PlayerCollisionState PlayerCollisionState;
    public static PlayerMovement PlayerMovement;
    public static RaycastMovement RaycastMovement;
    public static Shots Shots;
    public static CameraTarget CameraTarget;
    public static PlayerSkin PlayerSkin;
    public static BulletComponent BulletComponent;
    public static TeamID TeamID;
    public static RespawnableAmmunition RespawnableAmmunition;
    public static DeathState DeathState;
    public static PlayerDeath PlayerDeath;
    public static Destruction Destruction;
    public static PlayerHitbox PlayerHitbox;
    public static Score Score;
    public static CharacterAnimationType CharacterAnimationType;
    public static AnimationState AnimationState;
    public static PlayerAnimation PlayerAnimation;
    public static Collider2D Collider2D;
    public static LineSegment LineSegment;
    public static SlowmotionCircle SlowmotionCircle;
    public static DangerTrigger DangerTrigger;
    public static DeathTrigger DeathTrigger;
    public static BulletDestroyTrigger BulletDestroyTrigger;
    public static CharacterSelectionState CharacterSelectionState;
    public static PipeState PipeState;
    public static Teleportable Teleportable;
    public static EnemyShootingState EnemyShootingState;
    public static EnemyShooting EnemyShooting;
    public static EnemyTarget EnemyTarget;
    public static FlyerState FlyerState;
    public static Enemy Enemy;
    public static TransformParent TransformParent;
    /// <summary>
    /// WallType starts at 0, which carries no flag, since its smallest flag is Destroy = 2.
    /// </summary>
    public static WallType WallType;
    public static DynamicWall DynamicWall;
    public static CameraPosition CameraPosition;
    public static CameraPositionUnion CameraPositionUnion;
    public static FPBounds2D FPBounds2D;
    public static Transform2DOffset Transform2DOffset;
    public static Portal Portal;
    public static Player Player;
    public static Bullet Bullet;
    public static Teleporter Teleporter;
    public static AmmunitionCrate AmmunitionCrate;
    public static DestructionPiece DestructionPiece;
    public static PlayerHitboxPart PlayerHitboxPart;
    public static BulletRipple BulletRipple;
    public static SlowmotionSoundEffect SlowmotionSoundEffect;
    public static SlowmotionParticleEffect SlowmotionParticleEffect;
    public static Decoil Decoil;
    public static ScoreType ScoreType;
    public static IcicleState IcicleState;
    public static Icicle Icicle;
    public static Flyer Flyer;
    public static JumperState JumperState;
    public static Jumper Jumper;
    public static Bomb Bomb;
    public static WalkerState WalkerState;
    public static Walker Walker;
    public static EnemySpawnLocation EnemySpawnLocation;
    public static EnemySpawner EnemySpawner;
    public static LevelColliderType LevelColliderType;
    public static SpecialLevelCollider SpecialLevelCollider;
    public static MovingPlatform MovingPlatform;
    public static MovingPlatformCollider MovingPlatformCollider;
    public static EIngameMessage EIngameMessage;
    public static EGameState EGameState;
    public static RoundEndData RoundEndData;
    public static PauseType PauseType;
    public static PlayerName PlayerName;
    public static StatType StatType;
    public static AchievementType AchievementType;
    public static ChatType ChatType;
    public static CameraMovement CameraMovement;
    public static GlobalTime GlobalTime;
    public static SelectionState SelectionState;
    public static BannerState BannerState;
    public static CharacterSelectionRoom CharacterSelectionRoom;
    public static CharacterSelection CharacterSelection;
    public static ButtonInteraction ButtonInteraction;
    public static CursorState CursorState;
    public static LevelSelection LevelSelection;
    public static RoundState RoundState;
    public static EndScreenAction EndScreenAction;
    public static Round Round;
    public static LocalInput LocalInput;
    public static TeamTournamentState TeamTournamentState;
    public static TeamTournament TeamTournament;
    public static PlayerAchievementData PlayerAchievementData;
    public static AchievementData AchievementData;
    public static ActiveWave ActiveWave;
    /// <summary>
    /// EntityTypes starts at 0, which matches no member, because its values run from Player = 1 to
    /// None = 20.
    /// </summary>
    public static EntityTypes EntityTypes;
    public static BitSet128 BitSet128;
    public static BitSet256 BitSet256;
    public static BitSet512 BitSet512;
    public static BitSet1024 BitSet1024;
    public static BitSet2048 BitSet2048;
    public static BitSet4096 BitSet4096;
    /// <summary>
    /// These seven AssetRef fields are internal instance fields, not static, so each _default_
    /// value holds its own copies, while every other field here is shared by all instances.
    /// </summary>
    internal AssetRefRaycastMovementSettings AssetRefRaycastMovementSettings;
    internal AssetRefBulletSetting AssetRefBulletSetting;
    internal AssetRefEnemyShootSettings AssetRefEnemyShootSettings;
    internal AssetRefEnemySettings AssetRefEnemySettings;
    internal AssetRefSoundEffect AssetRefSoundEffect;
    internal AssetRefParticleEffect AssetRefParticleEffect;
    internal AssetRefDecoilEffect AssetRefDecoilEffect;
    /// <summary>
    /// One static typed entity reference per EntityTypes member except None, nineteen in all and in
    /// the same order as that enum; each starts at its default value.
    /// </summary>
    public static EntityRefPlayer EntityRefPlayer;
    public static EntityRefBullet EntityRefBullet;
    public static EntityRefTeleporter EntityRefTeleporter;
    public static EntityRefAmmunitionCrate EntityRefAmmunitionCrate;
    public static EntityRefDestructionPiece EntityRefDestructionPiece;
    public static EntityRefPlayerHitboxPart EntityRefPlayerHitboxPart;
    public static EntityRefBulletRipple EntityRefBulletRipple;
    public static EntityRefSlowmotionSoundEffect EntityRefSlowmotionSoundEffect;
    public static EntityRefSlowmotionParticleEffect EntityRefSlowmotionParticleEffect;
    public static EntityRefDecoil EntityRefDecoil;
    public static EntityRefIcicle EntityRefIcicle;
    public static EntityRefFlyer EntityRefFlyer;
    public static EntityRefJumper EntityRefJumper;
    public static EntityRefBomb EntityRefBomb;
    public static EntityRefWalker EntityRefWalker;
    public static EntityRefEnemySpawner EntityRefEnemySpawner;
    public static EntityRefSpecialLevelCollider EntityRefSpecialLevelCollider;
    public static EntityRefMovingPlatform EntityRefMovingPlatform;
    public static EntityRefMovingPlatformCollider EntityRefMovingPlatformCollider;
    public static ComponentTypes ComponentTypes;
  }
}
