/*
 * Enemy spawn tuning asset: capsule delay and travel time, plus explosion duration, maximum radius
 * and a radius curve.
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
		public class EnemySpawnSettings
		{
			public FP CapsuleSpawnDelay;
			public FP CapsuleTravelTime;

			public FP ExplosionDuration;
			public FP MaxExplosionRadius;
			public FPAnimationCurve ExplosionRadius;
		}
	}
}
