/*
 * Runs story-mode waves as a state machine stored in Global->ActiveWave, which tracks phase, wave,
 * chosen spawn pattern, next spawn entry and wave start time. Each Update spawns the enemies that
 * are due, checks whether the wave has completed and then starts the next wave. When a phase's
 * last wave ends, the system announces the next phase and sets WaveIndex to -1, so the following
 * Update enters that phase. After the last phase the system disables itself and ends the round.
 */
using System;
using Photon.Deterministic;
using Quantum.Retimed.Assets;
using Quantum.Retimed.Systems.StoryMode;

namespace Quantum.Retimed.Systems
{
    public class WaveSystem : SystemBase
    {
        public override unsafe void OnInit(Frame f)
        {
            // With PhaseIndex -1 and a non-negative WaveIndex, the first Update skips the wave
            // block and reaches the announcement, which sets WaveIndex to -1. The next Update then
            // raises PhaseIndex to 0 and starts wave 0.
            if (f.RuntimeConfig.RoundSettings.RoundMode == Assets.RoundMode.Story &&
                !f.RuntimeConfig.RoundSettings.CharacterSelection)
                f.Global->ActiveWave.PhaseIndex = -1;
            else
                f.SystemDisable<WaveSystem>();
        }

        /// <summary>
        /// While the round is played: spawns the current spawn pattern's enemies by their delays from
        /// the wave's start, goes on to the next wave when one is finished and, after a phase's last
        /// wave, announces the next phase (raised while PhaseIndex is still the finished one, as
        /// the view counts) and starts it a frame later. The round ends after the last phase.
        /// </summary>
        public override unsafe void Update(Frame f)
        {
            if (f.Global->Round.State != RoundState.Play)
                return;

            ActiveWave* activeWave = &f.Global->ActiveWave;
            Phase[] phases = CurrentMission(f.RuntimeConfig.RoundSettings).Phases;
            FP time = f.Global->Time.Time;

            // A negative WaveIndex marks a phase that has already been announced, so this frame
            // enters it and starts its first wave.
            if (activeWave->WaveIndex < 0)
            {
                activeWave->PhaseIndex++;
                StartWave(f, activeWave, phases, 0, time);
                return;
            }

            if (activeWave->PhaseIndex >= 0)
            {
                Phase.Wave[] waves = phases[activeWave->PhaseIndex].Waves;
                Phase.Wave wave = waves[activeWave->WaveIndex];
                Phase.EnemySpawn[] spawns = wave.SpawnPatterns[activeWave->SpawnPatternIndex].EnemySpawns;

                // Every due entry spawns in the same frame. With WaveStart 10 and delays 0, 0, 2,
                // two enemies appear at time 10 and the third at 12. The loop stops at the first
                // entry not yet due, so any later entry with a smaller delay waits for it.
                while (activeWave->EnemySpawnIndex < spawns.Length && activeWave->WaveStart + spawns[activeWave->EnemySpawnIndex].Delay <= time)
                    EnemySpawnSystem.SpawnEnemy(f, spawns[activeWave->EnemySpawnIndex++]);

                if (!WaveFinished(f, wave, activeWave, time))
                    return;

                if (activeWave->WaveIndex + 1 < waves.Length)
                {
                    StartWave(f, activeWave, phases, activeWave->WaveIndex + 1, time);
                    return;
                }
            }

            // This is also reached while PhaseIndex is -1.
            if (activeWave->PhaseIndex + 1 >= phases.Length)
            {
                f.SystemDisable<WaveSystem>();
                RoundSystem.EndRound(f, 0);
                return;
            }

            f.Events.ShowIngameMessage(EIngameMessage.NewWave, -1);
            activeWave->WaveIndex = -1;
        }

        private static unsafe void StartWave(Frame f, ActiveWave* activeWave, Phase[] phases, int waveIndex, FP time)
        {
            activeWave->WaveIndex = waveIndex;
            activeWave->WaveStart = time;
            // One of the wave's spawn patterns is picked with the frame's RNG.
            activeWave->SpawnPatternIndex = f.RNG->Next(0, phases[activeWave->PhaseIndex].Waves[waveIndex].SpawnPatterns.Length);
            activeWave->EnemySpawnIndex = 0;
        }

        public static Mission CurrentMission(RoundSettings roundSettings)
        {
            var gameSettings = GameSettings.Instance;
            var level = gameSettings.LevelSettings.Levels[roundSettings.LevelIndex];
            // StoryModeDifficulty is used directly as the index into the level's Missions.
            return level.Missions[roundSettings.StoryModeDifficulty];
        }

        private static unsafe bool WaveFinished(Frame f, Phase.Wave wave, ActiveWave* activeWave, FP time)
        {
            var spawnFinished = activeWave->EnemySpawnIndex >=
                                wave.SpawnPatterns[activeWave->SpawnPatternIndex].EnemySpawns.Length;

            // Completion rules are checked only once every entry of the chosen pattern has
            // spawned.
            if (!spawnFinished) return false;

            return wave.CompletionType switch
            {
                WaveCompletionType.Time => wave.Duration + activeWave->WaveStart <= time,
                WaveCompletionType.EnemiesAlive => GetAliveCount() <= wave.MaxEnemiesAlive,
                _ => throw new ArgumentOutOfRangeException()
            };

            // Spawners count as alive enemies, so pending spawns keep an EnemiesAlive wave open.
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
