/*
 * Serializable skin data: each subskin carries a selectable flag and the season it is active in,
 * which defaults to Season.All. A skin asset adds normal and flipped polygon colliders, hitbox and
 * arm bone indices, animation settings, death sound and particle links, and default color and team
 * skin IDs.
 */
using System;
using Quantum;
using Sirenix.OdinInspector;

namespace Quantum
{
	namespace Retimed.Assets
	{
		[Serializable]
		public class CharacterSubskinSetting
		{
			public bool Selectable;
			public Season ActiveDuringSeason = Season.All;
		}

		[Serializable]
		[ScriptableObjectAsset]
		public class CharacterSkinSetting
		{
			public CharacterSubskinSetting[] Subskins;

			public PolygonCollider[] Colliders;
			public PolygonCollider[] FlippedColliders;
			public int[] HitboxBones;
			public int ArmRootBone;

			public CharacterAnimationSettings AnimationSettings;
			public SoundEffectLink DeathSound;
			public ParticleEffectLink DeathParticle;

			public int DefaultColorSkinID;
			public int DefaultTeamSkinID;
		}
	}
}
