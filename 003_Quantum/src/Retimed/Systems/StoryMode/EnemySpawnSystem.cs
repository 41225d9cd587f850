/*
 * Spawns story-mode enemies through a capsule spawner entity and runs the timeline of that
 * spawner. SpawnEnemy places a spawner at the level spawn point that matches the requested
 * location, with its triggers reset, no enemy yet and its danger trigger turned off. Each Update
 * measures the spawner's local time against the capsule's delay plus travel time. Once the capsule
 * has landed, Update spawns the enemy a single time, arms the danger trigger and then grows the
 * death and bullet-destroy circles along a curve. When the explosion duration is over, Update
 * destroys the spawner.
 */
using Photon.Deterministic;
using static Quantum.Retimed.Assets.Phase;
using MSLib.Linq;

namespace Quantum.Retimed.Systems.StoryMode
{
    public class EnemySpawnSystem : SystemBase
    {
        public static unsafe void SpawnEnemy(Frame f, EnemySpawn spawnSettings)
        {
            var level = f.RuntimeConfig.Map.Instance.UserAsset.Instance as LevelData;

            // Picks the level spawn point whose SpawnLocation equals the requested location.
            FPVector2 spawnPosition = level.EnemySpawnPoints.Single(spawnSettings.EnemySpawnLocation, (location, p) => p.SpawnLocation == location).Point;

            //create spawn
            EnemySpawner* spawner = f.CreateEnemySpawner();
            spawner->Transform2D.Position = spawnPosition;
            spawner->DeathTrigger.Trigger.Reset();
            spawner->BulletDestroyTrigger.Trigger.Reset();
            spawner->Fields.Settings = spawnSettings.Enemy;
            // None marks a spawner whose enemy has not been created yet; Update tests for it to
            // spawn exactly once.
            spawner->Fields.SpawnedEnemy = EntityRef.None;
            spawner->LocalTime.Reset();
            // A team ID of -1 is kept for a spawner that belongs to no team.
            spawner->TeamID.ID = -1;

            //camera target
            spawner->CameraTarget.Velocity = FPVector2.Zero;
            spawner->CameraTarget.TightBounds = new FPBounds2D(FPVector2.Zero, FPVector2.One);
            spawner->CameraTarget.NormalBounds = new FPBounds2D(FPVector2.Zero, FPVector2.One);

            //danger trigger
            spawner->DangerTrigger.Disabled = true;
            spawner->DangerTrigger.SlowOwnTeamID = false;
            spawner->DangerTrigger.SlowOwnEntityID = false;
            spawner->DangerTrigger.Trigger = Collider2D.CreateCircle(GameSettings.Instance.EnemySpawnSettings.MaxExplosionRadius);

            EffectSystem.CreateSoundEffect(f, GameSettings.Instance.AudioSettings.CapsuleArrival, spawnPosition);
        }

        public override unsafe void Update(Frame f)
        {
            var settings = GameSettings.Instance.EnemySpawnSettings;

            EnemySpawnerIterator spawnerIterator = f.GetAllEnemySpawners(false);
            while (spawnerIterator.Next())
            {
                EnemySpawner* spawner = spawnerIterator.Current;

                FP time = spawner->LocalTime.Time;
                // Time since landing. For example, with a delay of 1, a travel time of 2 and a
                // local time of 2.5, the value is -0.5 and the spawner is skipped.
                FP ramapgeTime = time - (settings.CapsuleSpawnDelay + settings.CapsuleTravelTime);
                if (ramapgeTime < 0)
                    continue;

                //remove spawner after some time
                if (ramapgeTime >= settings.ExplosionDuration)
                {
                    f.DestroyEnemySpawner(spawner);
                    continue;
                }

                //spawn enemy after landing
                if (spawner->Fields.SpawnedEnemy == EntityRef.None)
                {
                    EnemySettings enemySettings = spawner->Fields.Settings;
                    Entity* spawnedEnemy = enemySettings.Spawn(f, spawner->Transform2D.Position + enemySettings.SpawnOffset);
                    var enemy = Entity.GetEnemy(spawnedEnemy);
                    Assert.Check(enemy != null, $"entity of type {spawner->Fields.Settings.GetType()} didn't have enemy component");

                    // Stuns the new enemy until half of the explosion duration; the enemy systems
                    // compare this time with the enemy's own local time.
                    enemy->StunnEndTime = settings.ExplosionDuration / 2;
                    spawner->Fields.SpawnedEnemy = spawnedEnemy->EntityRef;

                    spawner->DangerTrigger.Disabled = false;
                    spawner->DangerTrigger.Owner = spawnedEnemy->EntityRef;

                    EffectSystem.CreateSoundEffect(f, GameSettings.Instance.AudioSettings.CapsuleLand, spawner->Transform2D.Position);
                }

                // Runs from 0 at landing to just under 1 before removal. With a delay of 1, a
                // travel time of 2, a duration of 4 and a time of 5, the factor is 0.5, and the
                // curve value at 0.5 times MaxExplosionRadius gives the radius.
                FP explosionFactor = (time - (settings.CapsuleSpawnDelay + settings.CapsuleTravelTime)) / settings.ExplosionDuration;
                FP radius = settings.ExplosionRadius.Evaluate(explosionFactor) * settings.MaxExplosionRadius;

                // Both circles are rebuilt every frame, so they follow the curve as the explosion
                // grows.
                spawner->DeathTrigger.Trigger = Collider2D.CreateCircle(radius);
                spawner->BulletDestroyTrigger.Trigger = Collider2D.CreateCircle(radius);
            }
        }
    }
}
