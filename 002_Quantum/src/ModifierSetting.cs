/*
 * Match rule asset covering bullet and icicle kill and slowdown toggles, bullet bounce count,
 * collision responses and speed changes. It also holds per-index ammunition respawn durations and
 * round end points.
 */
using Photon.Deterministic;
using Sirenix.OdinInspector;
using System;

namespace Quantum
{
	namespace Retimed.Assets
	{
		[Serializable]
		[ScriptableObjectAsset]
		public class ModifierSetting
		{
			[TitleAttribute("Bullet Kill")]
			public bool AllowBulletTeamKill;
			public bool AllowBulletSuecide;
			public bool SlowOwnBullet;
			public bool SlowTeamBullet;

			[TitleAttribute("Icicle Kill")]
			public bool AllowIcicleTeamKill;
			public bool AllowIcicleSuecide;
			public bool SlowOwnIcicle;
			public bool SlowTeamIcicle;

			[TitleAttribute("BulletCollision")]
			public int BulletBounceCount;
			public bool IgnoreBulletTeamCollision;
			/// <summary>
			/// The global:: prefix is needed because CollisionType is declared outside the Quantum
			/// namespace.
			/// </summary>
			public global::CollisionType BulletWallCollisionType;
			public global::CollisionType BulletBulletCollisionType;
			public FP BulletSpeedChangeOnWallBounce;
			public FP BulletSpeedChangeOnBulletBounce;

			[TitleAttribute("Ammunition")]
			[ListDrawerSettings(DraggableItems = false, ShowIndexLabels = true)]
			public int[] AmmunitionRespawnDurations;

			[TitleAttribute("Round")]
			public int[] RoundEndPoints;
		}
	}
}
