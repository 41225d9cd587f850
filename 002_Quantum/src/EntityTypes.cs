/*
 * Numbers each entity kind with a fixed integer starting at 1, with None last at 20, so a
 * zero-initialized value matches no named member.
 */
namespace Quantum {
    public enum EntityTypes {
        Player = 1,
        Bullet = 2,
        Teleporter = 3,
        AmmunitionCrate = 4,
        DestructionPiece = 5,
        PlayerHitboxPart = 6,
        BulletRipple = 7,
        SlowmotionSoundEffect = 8,
        SlowmotionParticleEffect = 9,
        Decoil = 10,
        Icicle = 11,
        Flyer = 12,
        Jumper = 13,
        Bomb = 14,
        Walker = 15,
        EnemySpawner = 16,
        SpecialLevelCollider = 17,
        MovingPlatform = 18,
        MovingPlatformCollider = 19,
        None = 20
    }
}
