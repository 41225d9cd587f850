/*
 * Asset of links to the air jump, bullet destroy and muzzle flash particle effects.
 */
using System;

namespace Quantum
{
	namespace Retimed.Assets
	{
		[Serializable]
		[ScriptableObjectAsset]
		public class ParticleEffectSettings
		{
			public ParticleEffectLink AirJump;
			public ParticleEffectLink BulletDestroy;
			public ParticleEffectLink MuzzleFlash;
		}
	}
}
