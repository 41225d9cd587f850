/*
 * Level table holding the first story level index. Each Level lists neighbour indices, four
 * preallocated story neighbours, mode flags, the next story level and its missions.
 */
using System;
using Sirenix.OdinInspector;

namespace Quantum
{
	namespace Retimed.Assets
	{
		[Serializable]
		public class Level
		{
			public int[] Neighbours;
			public int[] StoryModeNeighbours = new int[4];

			public bool DemoMap;
			public bool ExcludeInTournamentRules;
			public bool StoryModeMap;

			public int NextStoryLevel;

			public Mission[] Missions;
		}

		[Serializable]
		[ScriptableObjectAsset]
		public class LevelSettings
		{
			public int FirstStoryLevel;
			public Level[] Levels;
		}
	}
}
