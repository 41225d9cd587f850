/*
 * Wraps asset references in small serializable value types of two kinds, and both resolve through
 * DB.FindAsset on demand. The Link structs hold a string Guid and convert implicitly in both
 * directions: from an asset or a raw guid string into a link, and from a link back to the asset by
 * lookup. The AssetRef structs hold an Int32 Id instead and resolve through the Id overload of
 * FindAsset. Apart from AssetRefMap, they offer only the conversion from asset to reference.
 * Neither kind caches the resolved asset, so every Instance read or conversion repeats the lookup.
 */
namespace Quantum {
  using System;

  /// <summary>
  /// Only the Guid string is stored. Instance and the conversion to LevelData each call
  /// DB.FindAsset&lt;LevelData&gt;(Guid) anew, so a changed Guid takes effect on the next read.
  /// </summary>
  [System.Serializable]
  [AssetLink(typeof(LevelData))]
  public struct LevelDataLink {
    public System.String Guid;
    public LevelData Instance { get { return DB.FindAsset<LevelData>(Guid); } }
    public static implicit operator LevelData(LevelDataLink value) { return DB.FindAsset<LevelData>(value.Guid); }
    /// <summary>
    /// Wraps the string as it is, with no check against the DB, so a null string yields a link
    /// whose Guid is null.
    /// </summary>
    public static implicit operator LevelDataLink(string guid) { return new LevelDataLink() { Guid = guid }; }
    /// <summary>
    /// The null-conditional means a null LevelData gives a link with a null Guid rather than
    /// throwing.
    /// </summary>
    public static implicit operator LevelDataLink(LevelData asset) { return new LevelDataLink() { Guid = asset?.Guid }; }
  }

  /// <summary>
  /// Has the same shape as LevelDataLink but resolves as SoundEffect. For example, SoundEffectLink
  /// l = effect; stores effect.Guid, and SoundEffect s = l; looks the asset up again by that Guid.
  /// </summary>
  [System.Serializable]
  [AssetLink(typeof(SoundEffect))]
  public struct SoundEffectLink {
    public System.String Guid;
    public SoundEffect Instance { get { return DB.FindAsset<SoundEffect>(Guid); } }
    public static implicit operator SoundEffect(SoundEffectLink value) { return DB.FindAsset<SoundEffect>(value.Guid); }
    public static implicit operator SoundEffectLink(string guid) { return new SoundEffectLink() { Guid = guid }; }
    public static implicit operator SoundEffectLink(SoundEffect asset) { return new SoundEffectLink() { Guid = asset?.Guid }; }
  }

  /// <summary>
  /// Resolves as ParticleEffect. Because the struct holds only a string, copies of a link share no
  /// state and each one resolves on its own.
  /// </summary>
  [System.Serializable]
  [AssetLink(typeof(ParticleEffect))]
  public struct ParticleEffectLink {
    public System.String Guid;
    public ParticleEffect Instance { get { return DB.FindAsset<ParticleEffect>(Guid); } }
    public static implicit operator ParticleEffect(ParticleEffectLink value) { return DB.FindAsset<ParticleEffect>(value.Guid); }
    public static implicit operator ParticleEffectLink(string guid) { return new ParticleEffectLink() { Guid = guid }; }
    public static implicit operator ParticleEffectLink(ParticleEffect asset) { return new ParticleEffectLink() { Guid = asset?.Guid }; }
  }

  /// <summary>
  /// Resolves as DecoilEffect. A default instance has a null Guid, the same as one built from a
  /// null DecoilEffect.
  /// </summary>
  [System.Serializable]
  [AssetLink(typeof(DecoilEffect))]
  public struct DecoilEffectLink {
    public System.String Guid;
    public DecoilEffect Instance { get { return DB.FindAsset<DecoilEffect>(Guid); } }
    public static implicit operator DecoilEffect(DecoilEffectLink value) { return DB.FindAsset<DecoilEffect>(value.Guid); }
    public static implicit operator DecoilEffectLink(string guid) { return new DecoilEffectLink() { Guid = guid }; }
    public static implicit operator DecoilEffectLink(DecoilEffect asset) { return new DecoilEffectLink() { Guid = asset?.Guid }; }
  }

  /// <summary>
  /// Resolves as EffectRegionSetting. The asset-to-link conversion keeps only the Guid, so the link
  /// never holds the asset object itself.
  /// </summary>
  [System.Serializable]
  [AssetLink(typeof(EffectRegionSetting))]
  public struct EffectRegionSettingLink {
    public System.String Guid;
    public EffectRegionSetting Instance { get { return DB.FindAsset<EffectRegionSetting>(Guid); } }
    public static implicit operator EffectRegionSetting(EffectRegionSettingLink value) { return DB.FindAsset<EffectRegionSetting>(value.Guid); }
    public static implicit operator EffectRegionSettingLink(string guid) { return new EffectRegionSettingLink() { Guid = guid }; }
    public static implicit operator EffectRegionSettingLink(EffectRegionSetting asset) { return new EffectRegionSettingLink() { Guid = asset?.Guid }; }
  }

  /// <summary>
  /// Resolves as EnemySettings by Guid. AssetRefEnemySettings below points at the same asset type
  /// by Int32 Id.
  /// </summary>
  [System.Serializable]
  [AssetLink(typeof(EnemySettings))]
  public struct EnemySettingsLink {
    public System.String Guid;
    public EnemySettings Instance { get { return DB.FindAsset<EnemySettings>(Guid); } }
    public static implicit operator EnemySettings(EnemySettingsLink value) { return DB.FindAsset<EnemySettings>(value.Guid); }
    public static implicit operator EnemySettingsLink(string guid) { return new EnemySettingsLink() { Guid = guid }; }
    public static implicit operator EnemySettingsLink(EnemySettings asset) { return new EnemySettingsLink() { Guid = asset?.Guid }; }
  }

  /// <summary>
  /// Resolves as EnemyShootSettings. The paired AssetRefEnemyShootSettings keys the same asset type
  /// by Id instead of Guid.
  /// </summary>
  [System.Serializable]
  [AssetLink(typeof(EnemyShootSettings))]
  public struct EnemyShootSettingsLink {
    public System.String Guid;
    public EnemyShootSettings Instance { get { return DB.FindAsset<EnemyShootSettings>(Guid); } }
    public static implicit operator EnemyShootSettings(EnemyShootSettingsLink value) { return DB.FindAsset<EnemyShootSettings>(value.Guid); }
    public static implicit operator EnemyShootSettingsLink(string guid) { return new EnemyShootSettingsLink() { Guid = guid }; }
    public static implicit operator EnemyShootSettingsLink(EnemyShootSettings asset) { return new EnemyShootSettingsLink() { Guid = asset?.Guid }; }
  }

  /// <summary>
  /// Resolves as LevelCollider. Like LevelDataLink, it has no Id-keyed AssetRef counterpart in this
  /// file.
  /// </summary>
  [System.Serializable]
  [AssetLink(typeof(LevelCollider))]
  public struct LevelColliderLink {
    public System.String Guid;
    public LevelCollider Instance { get { return DB.FindAsset<LevelCollider>(Guid); } }
    public static implicit operator LevelCollider(LevelColliderLink value) { return DB.FindAsset<LevelCollider>(value.Guid); }
    public static implicit operator LevelColliderLink(string guid) { return new LevelColliderLink() { Guid = guid }; }
    public static implicit operator LevelColliderLink(LevelCollider asset) { return new LevelColliderLink() { Guid = asset?.Guid }; }
  }

  /// <summary>
  /// Resolves as RaycastMovementSettings. Both Instance and the implicit conversion call FindAsset,
  /// so reading Instance twice costs two lookups.
  /// </summary>
  [System.Serializable]
  [AssetLink(typeof(RaycastMovementSettings))]
  public struct RaycastMovementSettingsLink {
    public System.String Guid;
    public RaycastMovementSettings Instance { get { return DB.FindAsset<RaycastMovementSettings>(Guid); } }
    public static implicit operator RaycastMovementSettings(RaycastMovementSettingsLink value) { return DB.FindAsset<RaycastMovementSettings>(value.Guid); }
    public static implicit operator RaycastMovementSettingsLink(string guid) { return new RaycastMovementSettingsLink() { Guid = guid }; }
    public static implicit operator RaycastMovementSettingsLink(RaycastMovementSettings asset) { return new RaycastMovementSettingsLink() { Guid = asset?.Guid }; }
  }

  /// <summary>
  /// Resolves as BulletSetting by Guid. AssetRefBulletSetting is the Id-keyed form of the same
  /// reference.
  /// </summary>
  [System.Serializable]
  [AssetLink(typeof(BulletSetting))]
  public struct BulletSettingLink {
    public System.String Guid;
    public BulletSetting Instance { get { return DB.FindAsset<BulletSetting>(Guid); } }
    public static implicit operator BulletSetting(BulletSettingLink value) { return DB.FindAsset<BulletSetting>(value.Guid); }
    public static implicit operator BulletSettingLink(string guid) { return new BulletSettingLink() { Guid = guid }; }
    public static implicit operator BulletSettingLink(BulletSetting asset) { return new BulletSettingLink() { Guid = asset?.Guid }; }
  }

  /// <summary>
  /// Resolves as Map by Guid. AssetRefMap further down keys Map by Id and offers a settable Asset
  /// property instead of implicit conversions.
  /// </summary>
  [System.Serializable]
  [AssetLink(typeof(Map))]
  public struct MapLink {
    public System.String Guid;
    public Map Instance { get { return DB.FindAsset<Map>(Guid); } }
    public static implicit operator Map(MapLink value) { return DB.FindAsset<Map>(value.Guid); }
    public static implicit operator MapLink(string guid) { return new MapLink() { Guid = guid }; }
    public static implicit operator MapLink(Map asset) { return new MapLink() { Guid = asset?.Guid }; }
  }

  /// <summary>
  /// Resolves as SimulationConfig. Converting from a null config yields a null Guid.
  /// </summary>
  [System.Serializable]
  [AssetLink(typeof(SimulationConfig))]
  public struct SimulationConfigLink {
    public System.String Guid;
    public SimulationConfig Instance { get { return DB.FindAsset<SimulationConfig>(Guid); } }
    public static implicit operator SimulationConfig(SimulationConfigLink value) { return DB.FindAsset<SimulationConfig>(value.Guid); }
    public static implicit operator SimulationConfigLink(string guid) { return new SimulationConfigLink() { Guid = guid }; }
    public static implicit operator SimulationConfigLink(SimulationConfig asset) { return new SimulationConfigLink() { Guid = asset?.Guid }; }
  }

  /// <summary>
  /// Resolves as PhysicsMaterial by Guid and repeats the lookup on each access.
  /// </summary>
  [System.Serializable]
  [AssetLink(typeof(PhysicsMaterial))]
  public struct PhysicsMaterialLink {
    public System.String Guid;
    public PhysicsMaterial Instance { get { return DB.FindAsset<PhysicsMaterial>(Guid); } }
    public static implicit operator PhysicsMaterial(PhysicsMaterialLink value) { return DB.FindAsset<PhysicsMaterial>(value.Guid); }
    public static implicit operator PhysicsMaterialLink(string guid) { return new PhysicsMaterialLink() { Guid = guid }; }
    public static implicit operator PhysicsMaterialLink(PhysicsMaterial asset) { return new PhysicsMaterialLink() { Guid = asset?.Guid }; }
  }

  /// <summary>
  /// Resolves as BombEnemy and offers the same three conversions as the other Link structs.
  /// </summary>
  [System.Serializable]
  [AssetLink(typeof(BombEnemy))]
  public struct BombEnemyLink {
    public System.String Guid;
    public BombEnemy Instance { get { return DB.FindAsset<BombEnemy>(Guid); } }
    public static implicit operator BombEnemy(BombEnemyLink value) { return DB.FindAsset<BombEnemy>(value.Guid); }
    public static implicit operator BombEnemyLink(string guid) { return new BombEnemyLink() { Guid = guid }; }
    public static implicit operator BombEnemyLink(BombEnemy asset) { return new BombEnemyLink() { Guid = asset?.Guid }; }
  }

  /// <summary>
  /// Reference to an asset by its DB Id, for use inside frame state (no managed fields).
  /// </summary>
  [System.Serializable]
  public struct AssetRefMap {
    public System.Int32 Id;
    /// <summary>
    /// The setter stores value.Id, or 0 for null, and the getter resolves Id through
    /// DB.FindAsset&lt;Map&gt;. So assigning null and then reading Asset passes 0 to FindAsset, the
    /// same as an untouched default struct.
    /// </summary>
    public Map Asset { get { return DB.FindAsset<Map>(Id); } set { Id = value == null ? 0 : value.Id; } }
  }

  /// <summary>
  /// This is the Int32 counterpart of SoundEffectLink. Only the asset-to-reference direction
  /// converts implicitly, so getting the asset back goes through Instance.
  /// </summary>
  [System.Serializable]
  public struct AssetRefSoundEffect {
    public System.Int32 Id;
    public SoundEffect Instance { get { return DB.FindAsset<SoundEffect>(Id); } }
    /// <summary>
    /// A null SoundEffect gives Id 0, which is also the Id of a default AssetRefSoundEffect, so the
    /// two cannot be told apart.
    /// </summary>
    public static implicit operator AssetRefSoundEffect(SoundEffect asset) { return new AssetRefSoundEffect() { Id = asset == null ? 0 : asset.Id }; }
  }

  /// <summary>
  /// Id-keyed reference to a ParticleEffect. Instance looks the Id up on every read, and a null
  /// asset converts to Id 0.
  /// </summary>
  [System.Serializable]
  public struct AssetRefParticleEffect {
    public System.Int32 Id;
    public ParticleEffect Instance { get { return DB.FindAsset<ParticleEffect>(Id); } }
    public static implicit operator AssetRefParticleEffect(ParticleEffect asset) { return new AssetRefParticleEffect() { Id = asset == null ? 0 : asset.Id }; }
  }

  /// <summary>
  /// Id-keyed reference to a DecoilEffect. There is no conversion from an Id or back to the asset,
  /// only from the asset.
  /// </summary>
  [System.Serializable]
  public struct AssetRefDecoilEffect {
    public System.Int32 Id;
    public DecoilEffect Instance { get { return DB.FindAsset<DecoilEffect>(Id); } }
    public static implicit operator AssetRefDecoilEffect(DecoilEffect asset) { return new AssetRefDecoilEffect() { Id = asset == null ? 0 : asset.Id }; }
  }

  /// <summary>
  /// Id-keyed form of EnemySettingsLink. Building it from a null EnemySettings stores 0.
  /// </summary>
  [System.Serializable]
  public struct AssetRefEnemySettings {
    public System.Int32 Id;
    public EnemySettings Instance { get { return DB.FindAsset<EnemySettings>(Id); } }
    public static implicit operator AssetRefEnemySettings(EnemySettings asset) { return new AssetRefEnemySettings() { Id = asset == null ? 0 : asset.Id }; }
  }

  /// <summary>
  /// Id-keyed reference resolved as EnemyShootSettings. The Id is copied from asset.Id at
  /// conversion time and is not refreshed afterwards.
  /// </summary>
  [System.Serializable]
  public struct AssetRefEnemyShootSettings {
    public System.Int32 Id;
    public EnemyShootSettings Instance { get { return DB.FindAsset<EnemyShootSettings>(Id); } }
    public static implicit operator AssetRefEnemyShootSettings(EnemyShootSettings asset) { return new AssetRefEnemyShootSettings() { Id = asset == null ? 0 : asset.Id }; }
  }

  /// <summary>
  /// Id-keyed reference resolved as BulletSetting through DB.FindAsset&lt;BulletSetting&gt;(Id).
  /// </summary>
  [System.Serializable]
  public struct AssetRefBulletSetting {
    public System.Int32 Id;
    public BulletSetting Instance { get { return DB.FindAsset<BulletSetting>(Id); } }
    public static implicit operator AssetRefBulletSetting(BulletSetting asset) { return new AssetRefBulletSetting() { Id = asset == null ? 0 : asset.Id }; }
  }

  /// <summary>
  /// Id-keyed reference resolved as RaycastMovementSettings. Like the other AssetRef structs, it
  /// holds only an Int32.
  /// </summary>
  [System.Serializable]
  public struct AssetRefRaycastMovementSettings {
    public System.Int32 Id;
    public RaycastMovementSettings Instance { get { return DB.FindAsset<RaycastMovementSettings>(Id); } }
    public static implicit operator AssetRefRaycastMovementSettings(RaycastMovementSettings asset) { return new AssetRefRaycastMovementSettings() { Id = asset == null ? 0 : asset.Id }; }
  }
}
