namespace Quantum {
  using System;
  using Photon.Deterministic;
  using Quantum.Retimed.Assets;

  /// <summary>
  /// The level a map's user asset points at: its effect regions, enemy spawn points, play area,
  /// icicles, player spawn points, ammunition crates and the camera's starting position.
  /// </summary>
  [Serializable]
  public class LevelData : AssetObject {
    public FPBounds2D PlayArea;
    public CameraPosition DefaultPosition;
    public EffectRegion[] EffectRegions = new EffectRegion[0];
    public EnemySpawnPoint[] EnemySpawnPoints = new EnemySpawnPoint[0];
    public WalkerTrigger[] WalkerTriggers = new WalkerTrigger[0];
    public IciclePosition[] Icicles = new IciclePosition[0];
    public FPVector2[] SpawnPoints = new FPVector2[0];
    public FPVector2[] AmmunitionCrates = new FPVector2[0];
    public MovingPlatformSettings[] MovingPlatforms = new MovingPlatformSettings[0];
    /// <summary>Two portals for each teleporter, one pair after the other.</summary>
    public Portal[] Portals = new Portal[0];
  }

  [Serializable]
  public class EffectRegion {
    public FPBounds2D Position;
    public EffectRegionSetting Setting;
  }

  [Serializable]
  public struct EnemySpawnPoint {
    public EnemySpawnLocation SpawnLocation;
    public FPVector2 Point;
  }

  /// <summary>A walker walking into Area jumps by JumpVelocity, its X taken in the walking direction.</summary>
  [Serializable]
  public struct WalkerTrigger {
    public FPBounds2D Area;
    public FPVector2 JumpVelocity;
  }

  [Serializable]
  public struct IciclePosition {
    public FPVector2 StartPosition;
  }

  [Serializable]
  public class SoundEffect : AssetObject { }

  [Serializable]
  public class ParticleEffect : AssetObject { }

  [Serializable]
  public class DecoilEffect : AssetObject { }

  [Serializable]
  public class LevelCollider : AssetObject {
    public WallType WallType;
  }

  [Serializable]
  public class RaycastMovementSettings : AssetObject { }

  /// <summary>The sounds and effects of one surface region; a null link lets the next region apply.</summary>
  [Serializable]
  public class EffectRegionSetting : AssetObject {
    public SoundEffectLink FootStepSound;
    public SoundEffectLink LangingSound;
    public SoundEffectLink JumpSound;
    public SoundEffectLink BulletImpactBounceSound;
    public SoundEffectLink BulletImpactDestroySound;
    public ParticleEffectLink FootStepEffect;
    public ParticleEffectLink LandingEffect;
    public ParticleEffectLink BulletImpactDestroyEffect;
    public DecoilEffectLink Decoil;
  }

  [Serializable]
  public class BulletSetting : AssetObject {
    public FP ColliderRadius;
  }

  [Serializable]
  public class EnemyShootSettings : AssetObject {
    public FP InitialReloadTime;
    public FP InitialShootDelay;
    public FP ReloadTime;
    public FP StunnDurationAfterShooting;
  }

  /// <summary>
  /// An enemy kind. Spawn creates the kind's entity at a position and returns its header.
  /// </summary>
  [Serializable]
  public abstract unsafe class EnemySettings : AssetObject {
    public Int32 ColorID;
    public Int32 Health;
    /// <summary>The radius of the body that bullets hit and of the trigger that kills players.</summary>
    public FP Radius;
    public FPVector2 SpawnOffset;
    public FP HitStunnDuration;
    public FP InvincibleDuration;
    public ParticleEffectLink HitParticle;
    public ParticleEffectLink DeathParticle;
    public SoundEffectLink HitSound;
    public SoundEffectLink DeathSound;

    public abstract Entity* Spawn(Frame f, FPVector2 position);

    /// <summary>Sets what every enemy kind has; kinematic bodies are moved by their system, the others also by gravity.</summary>
    protected Entity* Init(Entity* entity, Core.DynamicBody* body, DeathTrigger* trigger, FPVector2 position, Boolean kinematic) {
      Entity.GetTransform2D(entity)->Position = position;
      var enemy = Entity.GetEnemy(entity);
      enemy->Settings = this;
      enemy->Health = Health;
      Entity.GetTeamID(entity)->ID = -1;
      Entity.GetLocalTime(entity)->Reset();
      var shape = new DynamicShapeConfig { ColliderType = Core.DynamicShapeType.Circle, CircleRadius = Radius };
      if (kinematic) body->InitKinematic(shape); else body->InitDynamic(shape);
      body->Layer = GameSettings.Instance.EnemyLayer;
      trigger->Trigger = Collider2D.CreateCircle(Radius);
      return entity;
    }
  }

  [Serializable]
  public unsafe class BombEnemy : EnemySettings {
    public FP MinBounceSoundInterval;
    public ParticleEffectLink BounceEffect;
    public FP Restitution;
    /// <summary>The X of the velocity at spawn is random between -X and X.</summary>
    public FPVector2 SpawnVelocity;
    public FP FuseDuration;
    public FP ExplosionRadius;

    public override Entity* Spawn(Frame f, FPVector2 position) {
      var bomb = f.CreateBomb();
      Init(&bomb->_entity, &bomb->DynamicBody, &bomb->DeathTrigger, position, false);
      bomb->DynamicBody.Restitution = Restitution;
      bomb->DynamicBody.Velocity = new FPVector2(f.RNG->Next(-SpawnVelocity.X, SpawnVelocity.X), SpawnVelocity.Y);
      return &bomb->_entity;
    }
  }

  [Serializable]
  public unsafe class JumperEnemy : EnemySettings {
    public Int32 DeathDropCount;
    public BombEnemyLink DeathBomb;
    public FP WaitDuration;
    public FP JumpDelay;
    /// <summary>X is taken towards the nearest player.</summary>
    public FPVector2 JumpVelocity;

    public override Entity* Spawn(Frame f, FPVector2 position) {
      var jumper = f.CreateJumper();
      return Init(&jumper->_entity, &jumper->DynamicBody, &jumper->DeathTrigger, position, false);
    }
  }

  [Serializable]
  public unsafe class FlyerEnemy : EnemySettings {
    public FP Speed;
    /// <summary>A searching flyer follows a player within SearchRadius until none is within FollowRadius.</summary>
    public FP SearchRadius;
    public FP FollowRadius;

    public override Entity* Spawn(Frame f, FPVector2 position) {
      var flyer = f.CreateFlyer();
      return Init(&flyer->_entity, &flyer->DynamicBody, &flyer->DeathTrigger, position, true);
    }
  }

  [Serializable]
  public unsafe class WalkerEnemy : EnemySettings {
    public FP WalkSpeed;
    public FP ChargeSpeed;
    /// <summary>A walker charges at a player ahead of it within this distance and about its height.</summary>
    public FP ChargeRange;
    public Int32 ChargeBounces;
    public FP CrashStunDuration;

    public override Entity* Spawn(Frame f, FPVector2 position) {
      var walker = f.CreateWalker();
      walker->Fields.State = WalkerState.Walk;
      walker->Fields.WalkDirection = 1;
      walker->Fields.LastWalkerTriggerIndex = -1;
      return Init(&walker->_entity, &walker->DynamicBody, &walker->DeathTrigger, position, false);
    }
  }

  /// <summary>
  /// A map: its static colliders, its size and the game's own asset for it (the LevelData).
  /// </summary>
  [Serializable]
  public class Map : AssetObject {
    public AssetLink UserAsset;
    public FP WorldSize;
    public MapStaticCollider2D[] StaticColliders2D = new MapStaticCollider2D[0];
  }

  [Serializable]
  public class SimulationConfig : AssetObject {
    [Serializable]
    public class SimulationConfigPhysics {
      public FPVector2 Gravity;
      public String[] Layers = new String[0];
      public Int32[] LayerMatrix = new Int32[0];
      public PhysicsMaterialLink DefaultPhysicsMaterial;
    }

    public SimulationConfigPhysics Physics = new SimulationConfigPhysics();

    [Serializable]
    public class SimulationConfigNavMeshAgent {
      public AssetLink DefaultNavMeshAgent;
    }

    public SimulationConfigNavMeshAgent NavMeshAgent = new SimulationConfigNavMeshAgent();
  }

  /// <summary>
  /// What a game is started with; every peer gets the same bytes (ToByteArray/FromByteArray).
  /// </summary>
  [Serializable]
  public class RuntimeConfig {
    public Int32 Seed;
    public MapLink Map;
    public SimulationConfigLink SimulationConfig;
    public RoundSettings RoundSettings = new RoundSettings();
    public RecordingFlags RecordingFlags;

    public void Serialize(BitStream stream) {
      stream.Serialize(ref Seed);
      stream.Serialize(ref Map.Guid);
      stream.Serialize(ref SimulationConfig.Guid);
      var flags = (Int32)RecordingFlags;
      stream.Serialize(ref flags);
      RecordingFlags = (RecordingFlags)flags;
      RoundSettings.Serialize(stream);
    }

    public static byte[] ToByteArray(RuntimeConfig config) {
      var stream = new BitStream(1024 * 10);
      stream.Writing = true;
      config.Serialize(stream);
      return stream.ToArray();
    }

    public static RuntimeConfig FromByteArray(byte[] data) {
      var stream = new BitStream(data);
      stream.Reading = true;
      var config = new RuntimeConfig();
      config.Serialize(stream);
      return config;
    }
  }

  /// <summary>
  /// The data a player joins with. Players are set up by commands, so it carries nothing.
  /// </summary>
  [Serializable]
  public class RuntimePlayer {
    public void Serialize(BitStream stream) {
    }

    public static byte[] ToByteArray(RuntimePlayer player) {
      var stream = new BitStream(1024);
      stream.Writing = true;
      player.Serialize(stream);
      return stream.ToArray();
    }

    public static RuntimePlayer FromByteArray(byte[] data) {
      var stream = new BitStream(data);
      stream.Reading = true;
      var player = new RuntimePlayer();
      player.Serialize(stream);
      return player;
    }
  }

  /// <summary>
  /// The simulation's settings, unpacked from the game's settings asset before a game starts.
  /// </summary>
  public class GameSettings {
    public static GameSettings Instance;

    public Int32 PlayerLayer;
    public Int32 CharacterLayer;
    public Int32 DeadPartLayer;
    public Int32 StaticLevelLayer;
    public Int32 DynamicLevelLayer;
    public Int32 EnemyLayer;

    public Int32 PlayerMask;
    public Int32 LevelMask;
    public Int32 StaticLevelMask;
    public Int32 DynamicLevelMask;
    public Int32 ArrowBlockMask;
    public Int32 CharacterMask;
    public Int32 EnemyMask;

    public PlayerSettings PlayerSettings;
    public CameraSetting DefaultCameraSetting;
    public ModifierSetting Modifier;
    public GeneralBulletSettings GeneralBulletSettings;
    public AmmunitionSettings AmmunitionSettings;
    public CharacterSkinSetting[] CharacterSkinSettings;
    public AnimationSettings AnimationSettings;
    public SoundEffectSettings AudioSettings;
    public ParticleEffectSettings ParticleSettings;
    public EffectRegion DefaultEffectRegion;
    public IcicleSettings IcicleSettings;
    public EnemySpawnSettings EnemySpawnSettings;
    public LevelSettings LevelSettings;
    public UISettings UiSettings;
    public TeamTournamentSettings TeamTournament;
  }
}
