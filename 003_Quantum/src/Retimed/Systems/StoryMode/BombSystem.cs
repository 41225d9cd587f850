namespace Quantum.Retimed.Systems.StoryMode
{
    public class BombSystem : SystemBase, ISignalOnCollisionStaticBomb
    {
        public unsafe void OnCollisionStaticBomb(Frame f, Bomb* bomb, StaticCollisionInfo info)
        {
            var enemySettings = (BombEnemy) bomb->Enemy.Settings;
            
            // Effects play only when more than the minimum interval has passed since the last
            // bounce, in the bomb's own local time.
            if (bomb->Fields.LastBounce + enemySettings.MinBounceSoundInterval < bomb->LocalTime.Time)
            {
                EffectSystem.CreateSoundEffect(f, GameSettings.Instance.AudioSettings.BombBounce);
                EffectSystem.CreateParticleEffect(f, enemySettings.BounceEffect, bomb->Transform2D.Position);
            }
            // Updated on every bounce, so rapid repeated bounces keep pushing the next sound back.
            bomb->Fields.LastBounce = bomb->LocalTime.Time;
        }
    }

}
