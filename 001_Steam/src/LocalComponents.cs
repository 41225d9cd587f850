/*
 * Keeps per-entity view data for the simulation. A dictionary per entity slot maps each view class
 * to one instance made on first request. A set of the entities seen on the last call lets
 * UpdateActiveEntities tell which ones appeared and which vanished. Callers subscribe to OnCreate
 * and OnDestroy to build and tear down view objects, then use the Get methods. Icicles differ:
 * each slot has one fixed LocalIcicle made up front.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Quantum;

/// <summary>
/// The view's objects for the simulation's entities: one object of each [LocalComponent] class per entity
/// of that entity type, or whose kind has that component, made when first asked for and dropped when the
/// entity goes. UpdateActiveEntities compares the frame's entities with the last ones and raises
/// OnDestroy for those gone, then OnCreate for the new ones.
/// </summary>
public unsafe class LocalComponents
{
  public event Action<EntityRef> OnCreate;
  public event Action<EntityRef> OnDestroy;

  public LevelBackground[] LevelBackgroundComponents = new LevelBackground[0];
  public Cloud[] CloudComponents = new Cloud[0];
  public EffectRegionReference[] EffectRegionComponents = new EffectRegionReference[0];
  /// <summary>
  /// Indexed by icicle slot and sized by Icicle.MAX_COUNT (27). These objects are never dropped, so
  /// a new icicle in a slot gets the same LocalIcicle its predecessor used.
  /// </summary>
  public LocalIcicle[] LocalIcicleComponents = new LocalIcicle[Icicle.MAX_COUNT];

  public ScoreDisplays ScoreDisplays = new ScoreDisplays();
  public MouseCursor MouseCursor = new MouseCursor();
  public UICache UICache = new UICache();

  /// <summary>
  /// Holds full references, version included, so a slot reused by a new entity reads as one entity
  /// gone and one new.
  /// </summary>
  HashSet<EntityRef> _active = new HashSet<EntityRef>();
  /// <summary>
  /// Keyed by type and index only (see Key), so the data belongs to the slot until Remove drops it.
  /// </summary>
  readonly Dictionary<EntityRef, Dictionary<Type, object>> _locals = new Dictionary<EntityRef, Dictionary<Type, object>>();
  /// <summary>
  /// Static and shared by every instance; it caches the reflection answer of Has for each class and
  /// entity type.
  /// </summary>
  static readonly Dictionary<(Type, EntityTypes), bool> _has = new Dictionary<(Type, EntityTypes), bool>();

  public LocalComponents()
  {
    for (int i = 0; i < LocalIcicleComponents.Length; i++)
    {
      LocalIcicleComponents[i] = new LocalIcicle();
    }
  }

  public void UpdateActiveEntities(Frame f)
  {
    // Built fresh on each call and swapped in at the end, so the comparisons below see both the
    // old set and the new one.
    var active = new HashSet<EntityRef>();
    var entities = f.Entities;
    for (int i = 0; i < Player.MAX_COUNT; i++) Add(f, active, (Entity*) entities->Player(i));
    for (int i = 0; i < Bullet.MAX_COUNT; i++) Add(f, active, (Entity*) entities->Bullet(i));
    for (int i = 0; i < Quantum.Teleporter.MAX_COUNT; i++) Add(f, active, (Entity*) entities->Teleporter(i));
    for (int i = 0; i < AmmunitionCrate.MAX_COUNT; i++) Add(f, active, (Entity*) entities->AmmunitionCrate(i));
    for (int i = 0; i < DestructionPiece.MAX_COUNT; i++) Add(f, active, (Entity*) entities->DestructionPiece(i));
    for (int i = 0; i < BulletRipple.MAX_COUNT; i++) Add(f, active, (Entity*) entities->BulletRipple(i));
    for (int i = 0; i < SlowmotionSoundEffect.MAX_COUNT; i++) Add(f, active, (Entity*) entities->SlowmotionSoundEffect(i));
    for (int i = 0; i < SlowmotionParticleEffect.MAX_COUNT; i++) Add(f, active, (Entity*) entities->SlowmotionParticleEffect(i));
    for (int i = 0; i < Decoil.MAX_COUNT; i++) Add(f, active, (Entity*) entities->Decoil(i));
    for (int i = 0; i < Icicle.MAX_COUNT; i++) Add(f, active, (Entity*) entities->Icicle(i));
    for (int i = 0; i < Flyer.MAX_COUNT; i++) Add(f, active, (Entity*) entities->Flyer(i));
    for (int i = 0; i < Jumper.MAX_COUNT; i++) Add(f, active, (Entity*) entities->Jumper(i));
    for (int i = 0; i < Bomb.MAX_COUNT; i++) Add(f, active, (Entity*) entities->Bomb(i));
    for (int i = 0; i < Walker.MAX_COUNT; i++) Add(f, active, (Entity*) entities->Walker(i));
    for (int i = 0; i < EnemySpawner.MAX_COUNT; i++) Add(f, active, (Entity*) entities->EnemySpawner(i));

    // Removals run first, so OnDestroy for a vanished entity fires before OnCreate for one that
    // may have taken its slot.
    foreach (var entityRef in _active)
    {
      if (!active.Contains(entityRef))
      {
        Remove(entityRef);
      }
    }

    var previous = _active;
    _active = active;
    foreach (var entityRef in active)
    {
      if (!previous.Contains(entityRef))
      {
        OnCreate?.Invoke(entityRef);
      }
    }
  }

  static void Add(Frame f, HashSet<EntityRef> active, Entity* entity)
  {
    // The slot counts only when the frame, looking up the slot's own reference, returns this very
    // slot; otherwise it is left out.
    if (f.GetEntity(entity->EntityRef) == entity)
    {
      active.Add(entity->EntityRef);
    }
  }

  void Remove(EntityRef entityRef)
  {
    OnDestroy?.Invoke(entityRef);
    // Drops all view data of the slot, so the next Get for that slot makes fresh objects.
    _locals.Remove(Key(entityRef));
  }

  /// <summary>Raises OnDestroy for every entity still shown and forgets them.</summary>
  public void Destroy()
  {
    foreach (var entityRef in _active)
    {
      Remove(entityRef);
    }
    // Cleared afterwards, so a following UpdateActiveEntities sees every live entity as new and
    // raises OnCreate for it.
    _active.Clear();
  }

  /// <summary>
  /// Leaves the version at its default, so every version of one slot maps to the same key. For
  /// example, Bullet 7 version 3 and Bullet 7 version 4 share one entry.
  /// </summary>
  static EntityRef Key(EntityRef entityRef) => EntityRef.Create(entityRef.Type, entityRef.Index);

  /// <summary>Whether an entity of this type gets a T: the attribute's entity type, or a kind that has its component.</summary>
  static bool Has(Type type, EntityTypes entityType)
  {
    if (!_has.TryGetValue((type, entityType), out var has))
    {
      var attribute = type.GetCustomAttribute<LocalComponent>();
      // For an entity target, the type must match exactly. For a component target, the struct
      // Quantum.<entity type> must have a field named as ComponentType prints. For example,
      // Quantum.Player has a field PlayerDeath, so a class whose ComponentType prints as
      // PlayerDeath is made for players.
      has = attribute.Type == LocalComponent.TargetType.Entity
        ? attribute.EntityType == entityType
        : typeof(Entity).Assembly.GetType("Quantum." + entityType)?.GetField(attribute.ComponentType.ToString()) != null;
      _has[(type, entityType)] = has;
    }
    return has;
  }

  T Get<T>(EntityRef entityRef) where T : class
  {
    // Returns null when the slot has no data yet or has none of type T; it never creates anything.
    return _locals.TryGetValue(Key(entityRef), out var locals) && locals.TryGetValue(typeof(T), out var local) ? (T) local : null;
  }

  void Set<T>(EntityRef entityRef, T local)
  {
    var key = Key(entityRef);
    if (!_locals.TryGetValue(key, out var locals))
    {
      _locals[key] = locals = new Dictionary<Type, object>();
    }
    locals[typeof(T)] = local;
  }

  /// <summary>The entity's T, made on first use; null for an entity that has none.</summary>
  T GetOrCreate<T>(EntityRef entityRef) where T : class, new()
  {
    var local = Get<T>(entityRef);
    if (local == null && Has(typeof(T), entityRef.Type))
    {
      // An entity type without T gets null every time, and no entry is stored for it.
      Set(entityRef, local = new T());
    }
    return local;
  }

  public PlayerInstance GetPlayerInstance(EntityRef entityRef) => GetOrCreate<PlayerInstance>(entityRef);
  public LocalPlayerSkin GetLocalPlayerSkin(EntityRef entityRef) => GetOrCreate<LocalPlayerSkin>(entityRef);
  public LocalPlayerAnimation GetLocalPlayerAnimation(EntityRef entityRef) => GetOrCreate<LocalPlayerAnimation>(entityRef);
  public LocalPlayerDeath GetLocalPlayerDeath(EntityRef entityRef) => GetOrCreate<LocalPlayerDeath>(entityRef);
  public LocalShots GetLocalShots(EntityRef entityRef) => GetOrCreate<LocalShots>(entityRef);
  public LocalQuickChat GetLocalQuickChat(EntityRef entityRef) => GetOrCreate<LocalQuickChat>(entityRef);
  public LocalBullet GetLocalBullet(EntityRef entityRef) => GetOrCreate<LocalBullet>(entityRef);
  public LocalRespawnableAmmunition GetLocalRespawnableAmmunition(EntityRef entityRef) => GetOrCreate<LocalRespawnableAmmunition>(entityRef);
  public LocalBulletRipple GetLocalBulletRipple(EntityRef entityRef) => GetOrCreate<LocalBulletRipple>(entityRef);
  public LocalSoundEffect GetLocalSoundEffect(EntityRef entityRef) => GetOrCreate<LocalSoundEffect>(entityRef);
  public LocalParticleEffect GetLocalParticleEffect(EntityRef entityRef) => GetOrCreate<LocalParticleEffect>(entityRef);
  public LocalDecoil GetLocalDecoil(EntityRef entityRef) => GetOrCreate<LocalDecoil>(entityRef);
  public LocalEnemySpawner GetLocalEnemySpawner(EntityRef entityRef) => GetOrCreate<LocalEnemySpawner>(entityRef);
  public LocalEnemy GetLocalEnemy(EntityRef entityRef) => GetOrCreate<LocalEnemy>(entityRef);
  public LocalSlowmotionCircle GetLocalSlowmotionCircle(EntityRef entityRef) => GetOrCreate<LocalSlowmotionCircle>(entityRef);
  /// <summary>
  /// Bypasses the lazy store: any other entity type gets null, and an icicle's index picks its
  /// fixed object.
  /// </summary>
  public LocalIcicle GetLocalIcicle(EntityRef entityRef) => entityRef.Type == EntityTypes.Icicle ? LocalIcicleComponents[entityRef.Index] : null;

  /// <summary>
  /// Only reads; the reference must first be stored with SetDestructionPieceReference, and Remove
  /// clears it along with the slot's other data.
  /// </summary>
  public DestructionPieceReference GetDestructionPieceReference(EntityRef entityRef) => Get<DestructionPieceReference>(entityRef);
  public void SetDestructionPieceReference(EntityRef entityRef, DestructionPieceReference reference) => Set(entityRef, reference);
}
