using System;
using Photon.Deterministic;
using Quantum.Retimed.Assets;

namespace Quantum.Retimed.Systems
{
    public class WaveSystem : SystemBase
    {
        /// <summary>
        /// Waves run only in adventure rounds outside character selection; PhaseIndex -1 means no
        /// phase has started yet.
        /// </summary>
        public override unsafe void OnInit(Frame f)
        {
            if (f.RuntimeConfig.RoundSettings.RoundMode == Assets.RoundMode.Story &&
                !f.RuntimeConfig.RoundSettings.CharacterSelection)
                f.Global->ActiveWave.PhaseIndex = -1;
            else
                f.SystemDisable<WaveSystem>();
        }

        public static Mission CurrentMission(RoundSettings roundSettings)
        {
            var gameSettings = GameSettings.Instance;
            var level = gameSettings.LevelSettings.Levels[roundSettings.LevelIndex];
            var mission = level.Missions[roundSettings.StoryModeDifficulty];
            return mission;
        }

        /// <summary>
        /// A wave cannot end before every enemy in its current spawn pattern has been spawned,
        /// whatever its completion type.
        /// </summary>
        private static unsafe bool WaveFinished(Frame f, Phase.Wave wave, ActiveWave* activeWave, FP time)
        {
            var spawnFinished = activeWave->EnemySpawnIndex >=
                                wave.SpawnPatterns[activeWave->SpawnPatternIndex].EnemySpawns.Length;

            if (!spawnFinished) return false;

            return wave.CompletionType switch
            {
                WaveCompletionType.Time => wave.Duration + activeWave->WaveStart <= time,
                WaveCompletionType.EnemiesDead => GetAliveCount() <= wave.MaxEnemiesAlive,
                _ => throw new ArgumentOutOfRangeException()
            };

            // Spawners count as alive, so an enemies-dead wave stays open while spawners remain.
            int GetAliveCount()
            {
                using var enemies = f.GetAllEnemies();
                var enemyCount = enemies.Count;

                var spawnerCount = 0;

                var spawners = f.GetAllEnemySpawners();

                while (spawners.Next())
                    spawnerCount++;

                return enemyCount + spawnerCount;
            }
        }
    }
}
