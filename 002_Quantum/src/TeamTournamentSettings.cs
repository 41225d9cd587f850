/*
 * Team tournament tuning: slowmotion duration and curve, plus a spawn delay.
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
		public class TeamTournamentSettings
		{
			public FP SlowmotionDuration;
			public FPAnimationCurve SlowmotionCurve;
			public FP SpawnDelay;
		}
	}
}
