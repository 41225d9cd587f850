/*
 * UI timing asset holding a level selection settings value and an end screen timing object, both
 * serializable. The level selection part holds championship level positions and offsets, enter,
 * hover, swap and input delays, and the end screen part holds its timings.
 */
using System;
using Sirenix.OdinInspector;
using Photon.Deterministic;

namespace Quantum
{
	namespace Retimed.Assets
	{
		[Serializable]
		[ScriptableObjectAsset]
		public class UISettings
		{
			/// <summary>
			/// This is a struct, so copying LevelSelection copies its values; EndscreenTimings is a
			/// class, so a copy of it shares one object.
			/// </summary>
			[Serializable]
			public struct LevelSelectionSettings
			{
				public FPVector2 FirstChampionshipLevelPosition;
				public FPVector2 ChampionshipLevelOffset;
				public FP InitialEnterDelay;
				public FP SubsequentEnterDelay;
				public FP HoverDelay;
				public FP SelectionSwapDelay;
				public FP InputActivationDelay;
			}

			[Serializable]
			public class EndscreenTimingSettings
			{
				public FP WinScreenDuration;
				public FP YellowStarDelay;
				public FP ScoreMovementDuration;
				public FP DelayBetweenScoreApearences;
				public FP HeadDisplayStartDelay;
				public FP HeadDisplayDelay;
				public FP RoundRankDelay;
				public FP FinalPointDistributionDelay;
				public FP FinalPointDistributionDuration;
				public FP ConfettiDelay;
				public FP ConfettiDuration;
			}

			public LevelSelectionSettings LevelSelection;
			public EndscreenTimingSettings EndscreenTimings;
		}
	}
}
