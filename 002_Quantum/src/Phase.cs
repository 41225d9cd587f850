/*
 * Nested serializable data for one phase. Each phase holds waves, each wave holds spawn patterns,
 * and each pattern holds enemy spawns with a delay and a location.
 */
using System;
using Photon.Deterministic;
using Sirenix.OdinInspector;

namespace Quantum
{
	namespace Retimed.Assets
	{
		[Serializable]
		public class Phase
		{
			[Serializable]
			public class Wave
			{
				public WaveCompletionType CompletionType = WaveCompletionType.EnemiesAlive;
				/// <summary>
				/// ShowIf only hides fields in the Odin inspector; MaxEnemiesAlive and Duration are
				/// both stored whatever CompletionType is.
				/// </summary>
				[ShowIf("CompletionType", WaveCompletionType.EnemiesAlive)]
				public int MaxEnemiesAlive;
				[ShowIf("CompletionType", WaveCompletionType.Time)]
				public FP Duration;
				public SpawnPattern[] SpawnPatterns;
			}

			[Serializable]
			public class SpawnPattern
			{
				public EnemySpawn[] EnemySpawns;
			}

			[Serializable]
			public class EnemySpawn
			{
				public EnemySettingsLink Enemy;
				public FP Delay;
				public EnemySpawnLocation EnemySpawnLocation;
			}

			[TitleAttribute("Phase")]
			public Wave[] Waves;
		}
	}
}
