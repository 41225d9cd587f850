/*
 * Detonates each bomb once its own local time reaches the fuse duration in its BombEnemy settings.
 * Living players within the explosion radius are killed, sound and particle effects play, and the
 * bomb is destroyed. On collisions with static geometry it plays bounce feedback, throttled by a
 * minimum interval that is also measured in the bomb's local time.
 */
using Quantum.Retimed.Util;

namespace Quantum.Retimed.Systems.StoryMode
{
    public class BombSystem : SystemBase, ISignalOnCollisionStaticBomb
    {
        /// <summary>
        /// A bomb explodes when its fuse has burnt in its local time, killing the players within
        /// ExplosionRadius.
        /// </summary>
        public override unsafe void Update(Frame f)
        {
            BombIterator bombIterator = f.GetAllBombs();
            while (bombIterator.Next())
            {
                Bomb* bomb = bombIterator.Current;
                var enemySettings = (BombEnemy) bomb->Enemy.Settings;
                // The fuse is measured in the bomb's LocalTime, not global time, and a value
                // exactly equal to FuseDuration already counts as burnt.
                if (bomb->LocalTime.Time < enemySettings.FuseDuration)
                    continue;

                var position = bomb->Transform2D.Position;
                PlayerIterator playerIterator = f.GetAllPlayers();
                while (playerIterator.Next())
                {
                    Player* player = playerIterator.Current;
                    var offset = player->Transform2D.Position - position;
                    // The radius test is inclusive, and players not Alive are skipped so they are
                    // not killed twice. The kill angle is the direction from the bomb to the
                    // player.
                    if (player->PlayerDeath.State == DeathState.Alive && offset.Magnitude <= enemySettings.ExplosionRadius)
                        DeathSystem.KillPlayer(f, player, bomb->EntityRef, FPMathUtil.RadAngleFromDirection(offset), position, f.Global->Time.Time);
                }

                EffectSystem.CreateSoundEffect(f, GameSettings.Instance.AudioSettings.BombExplode, position);
                EffectSystem.CreateParticleEffect(f, enemySettings.DeathParticle, position);
                // Destroying the bomb after the player pass means each bomb explodes and plays its
                // effects only once.
                f.DestroyBomb(bomb);
            }
        }

        public unsafe void OnCollisionStaticBomb(Frame f, Bomb* bomb, StaticCollisionInfo info)
        {
            var enemySettings = (BombEnemy) bomb->Enemy.Settings;
            
            // The comparison is strict. For example, with MinBounceSoundInterval 0.2 and
            // LastBounce 1.0, feedback plays only once local time exceeds 1.2.
            if (bomb->Fields.LastBounce + enemySettings.MinBounceSoundInterval < bomb->LocalTime.Time)
            {
                EffectSystem.CreateSoundEffect(f, GameSettings.Instance.AudioSettings.BombBounce);
                EffectSystem.CreateParticleEffect(f, enemySettings.BounceEffect, bomb->Transform2D.Position);
            }
            // LastBounce is updated on every collision, including the silent ones. Continuous
            // contact keeps pushing the window forward, so feedback returns only after a gap
            // longer than the interval.
            bomb->Fields.LastBounce = bomb->LocalTime.Time;
        }
    }

}
