/*
 * Lays out every entity slot of a frame as one struct. Each kind gets an inline array whose length
 * equals that kind's MAX_COUNT, followed by an accessor that returns a pointer to the slot at an
 * index. Loops such as LocalComponents.UpdateActiveEntities get their slot pointers here, and
 * Serialize copies the whole struct as bytes.
 */
namespace Quantum {
  using System;
  using System.Runtime.CompilerServices;
  using System.Runtime.InteropServices;
  using Photon.Deterministic;

  /// <summary>
  /// All entity slots of a frame, kind after kind, in one block of native memory.
  /// </summary>
  [StructLayout(LayoutKind.Sequential)]
  public unsafe struct _entities_ {
    /// <summary>
    /// InlineArray(5) repeats the single field five times in a row, giving the five Player slots
    /// that Player.MAX_COUNT and PlayerIterator count on.
    /// </summary>
    [InlineArray(5)]
    public struct _PlayerArray_ {
      Player _element0;
    }
    _PlayerArray_ _Player;
    /// <summary>
    /// Pointer arithmetic from the first element, with no range check on index; callers keep it
    /// between 0 and MAX_COUNT − 1.
    /// </summary>
    public Player* Player(Int32 index) {
      // Unsafe.AsPointer takes the field's address without pinning, so the pointer stays valid
      // only while this struct doesn't move.
      return (Player*)Unsafe.AsPointer(ref _Player) + index;
    }

    /// <summary>
    /// 50 Bullet slots, matched by 50 BulletRipple slots further down.
    /// </summary>
    [InlineArray(50)]
    public struct _BulletArray_ {
      Bullet _element0;
    }
    _BulletArray_ _Bullet;
    public Bullet* Bullet(Int32 index) {
      return (Bullet*)Unsafe.AsPointer(ref _Bullet) + index;
    }

    /// <summary>
    /// Two Teleporter slots; unlike most kinds, a Teleporter has no Transform2D.
    /// </summary>
    [InlineArray(2)]
    public struct _TeleporterArray_ {
      Teleporter _element0;
    }
    _TeleporterArray_ _Teleporter;
    public Teleporter* Teleporter(Int32 index) {
      return (Teleporter*)Unsafe.AsPointer(ref _Teleporter) + index;
    }

    [InlineArray(4)]
    public struct _AmmunitionCrateArray_ {
      AmmunitionCrate _element0;
    }
    _AmmunitionCrateArray_ _AmmunitionCrate;
    public AmmunitionCrate* AmmunitionCrate(Int32 index) {
      return (AmmunitionCrate*)Unsafe.AsPointer(ref _AmmunitionCrate) + index;
    }

    /// <summary>
    /// 56 slots, the same count as PlayerHitboxPart below and as DestructionPiece.MAX_COUNT.
    /// </summary>
    [InlineArray(56)]
    public struct _DestructionPieceArray_ {
      DestructionPiece _element0;
    }
    _DestructionPieceArray_ _DestructionPiece;
    public DestructionPiece* DestructionPiece(Int32 index) {
      return (DestructionPiece*)Unsafe.AsPointer(ref _DestructionPiece) + index;
    }

    [InlineArray(56)]
    public struct _PlayerHitboxPartArray_ {
      PlayerHitboxPart _element0;
    }
    _PlayerHitboxPartArray_ _PlayerHitboxPart;
    public PlayerHitboxPart* PlayerHitboxPart(Int32 index) {
      return (PlayerHitboxPart*)Unsafe.AsPointer(ref _PlayerHitboxPart) + index;
    }

    [InlineArray(50)]
    public struct _BulletRippleArray_ {
      BulletRipple _element0;
    }
    _BulletRippleArray_ _BulletRipple;
    public BulletRipple* BulletRipple(Int32 index) {
      return (BulletRipple*)Unsafe.AsPointer(ref _BulletRipple) + index;
    }

    /// <summary>
    /// 120 SlowmotionSoundEffect slots, the largest array here.
    /// </summary>
    [InlineArray(120)]
    public struct _SlowmotionSoundEffectArray_ {
      SlowmotionSoundEffect _element0;
    }
    _SlowmotionSoundEffectArray_ _SlowmotionSoundEffect;
    public SlowmotionSoundEffect* SlowmotionSoundEffect(Int32 index) {
      return (SlowmotionSoundEffect*)Unsafe.AsPointer(ref _SlowmotionSoundEffect) + index;
    }

    /// <summary>
    /// Half as many particle slots as sound slots: 60 against 120.
    /// </summary>
    [InlineArray(60)]
    public struct _SlowmotionParticleEffectArray_ {
      SlowmotionParticleEffect _element0;
    }
    _SlowmotionParticleEffectArray_ _SlowmotionParticleEffect;
    public SlowmotionParticleEffect* SlowmotionParticleEffect(Int32 index) {
      return (SlowmotionParticleEffect*)Unsafe.AsPointer(ref _SlowmotionParticleEffect) + index;
    }

    [InlineArray(25)]
    public struct _DecoilArray_ {
      Decoil _element0;
    }
    _DecoilArray_ _Decoil;
    public Decoil* Decoil(Int32 index) {
      return (Decoil*)Unsafe.AsPointer(ref _Decoil) + index;
    }

    /// <summary>
    /// 27 slots, which is also the length of LocalComponents.LocalIcicleComponents, since both use
    /// Icicle.MAX_COUNT.
    /// </summary>
    [InlineArray(27)]
    public struct _IcicleArray_ {
      Icicle _element0;
    }
    _IcicleArray_ _Icicle;
    public Icicle* Icicle(Int32 index) {
      return (Icicle*)Unsafe.AsPointer(ref _Icicle) + index;
    }

    /// <summary>
    /// Flyer, Jumper and Walker have ten slots each and Bomb has twenty; all four kinds carry an
    /// Enemy.
    /// </summary>
    [InlineArray(10)]
    public struct _FlyerArray_ {
      Flyer _element0;
    }
    _FlyerArray_ _Flyer;
    public Flyer* Flyer(Int32 index) {
      return (Flyer*)Unsafe.AsPointer(ref _Flyer) + index;
    }

    [InlineArray(10)]
    public struct _JumperArray_ {
      Jumper _element0;
    }
    _JumperArray_ _Jumper;
    public Jumper* Jumper(Int32 index) {
      return (Jumper*)Unsafe.AsPointer(ref _Jumper) + index;
    }

    [InlineArray(20)]
    public struct _BombArray_ {
      Bomb _element0;
    }
    _BombArray_ _Bomb;
    public Bomb* Bomb(Int32 index) {
      return (Bomb*)Unsafe.AsPointer(ref _Bomb) + index;
    }

    [InlineArray(10)]
    public struct _WalkerArray_ {
      Walker _element0;
    }
    _WalkerArray_ _Walker;
    public Walker* Walker(Int32 index) {
      return (Walker*)Unsafe.AsPointer(ref _Walker) + index;
    }

    [InlineArray(9)]
    public struct _EnemySpawnerArray_ {
      EnemySpawner _element0;
    }
    _EnemySpawnerArray_ _EnemySpawner;
    public EnemySpawner* EnemySpawner(Int32 index) {
      return (EnemySpawner*)Unsafe.AsPointer(ref _EnemySpawner) + index;
    }

    [InlineArray(4)]
    public struct _SpecialLevelColliderArray_ {
      SpecialLevelCollider _element0;
    }
    _SpecialLevelColliderArray_ _SpecialLevelCollider;
    public SpecialLevelCollider* SpecialLevelCollider(Int32 index) {
      return (SpecialLevelCollider*)Unsafe.AsPointer(ref _SpecialLevelCollider) + index;
    }

    [InlineArray(5)]
    public struct _MovingPlatformArray_ {
      MovingPlatform _element0;
    }
    _MovingPlatformArray_ _MovingPlatform;
    public MovingPlatform* MovingPlatform(Int32 index) {
      return (MovingPlatform*)Unsafe.AsPointer(ref _MovingPlatform) + index;
    }

    /// <summary>
    /// Ten collider slots, twice the five MovingPlatform slots above.
    /// </summary>
    [InlineArray(10)]
    public struct _MovingPlatformColliderArray_ {
      MovingPlatformCollider _element0;
    }
    _MovingPlatformColliderArray_ _MovingPlatformCollider;
    public MovingPlatformCollider* MovingPlatformCollider(Int32 index) {
      return (MovingPlatformCollider*)Unsafe.AsPointer(ref _MovingPlatformCollider) + index;
    }

    /// <summary>
    /// The block is written and read back as raw bytes, so both sides must share the layout.
    /// </summary>
    public static void Serialize(_entities_* ptr, BitStream stream) {
      // sizeof(_entities_) covers every array above, so adding a kind or changing a count changes
      // the bytes written.
      FrameBlock.Serialize(ptr, sizeof(_entities_), stream);
    }
  }
}
