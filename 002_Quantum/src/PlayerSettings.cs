/*
 * Player tuning asset of deterministic FP values, plus a few int counts and curves. Odin titles
 * group the fields into collision, general ray, ground, air, wall, ledge, jumping, dash, shooting
 * and death sections in the inspector. It links to a shape, a destruction piece physics material,
 * raycast movement settings and bullet settings. No logic is here; the systems reading each value
 * define its effect.
 */
using System;
using Photon.Deterministic;
using Sirenix.OdinInspector;

namespace Quantum
{
	using System;

	namespace Retimed.Assets
	{
		[Serializable]
		[ScriptableObjectAsset]
		public class PlayerSettings
		{
			public DynamicShapeConfig Shape;
			public PhysicsMaterialLink DestructionPieceMaterial;

			[TitleAttribute("Collision")]
			public FP RepulsionRadius;
			public FP MaxRepulsionStrength;
			public FPVector2 RepulsionExtends;

			public FPAnimationCurve RepulsionStrength;

			[TitleAttribute("General")]
			public FP LowerRayYOffset = 1;
			public FP UperRayYOffset = 2;
			public FP RayLength = FP._0_20;

			[TitleAttribute("Ground")]
			public FP GroundMovementAcceleration;
			public FP GroundFriction;

			public FP GroundSlidingAcceleration;
			public FP GroundSlidingFriction;
			public FP MaxGroundSlideStartSpeed;
			public FP GroundSlideInterval;
			public FP VerticalGroundSlideMomentum;
			public FP MaxVerticalGroundSlideMomnetum;

			/// <summary>
			/// Raycast movement tuning comes from a separate linked asset rather than being stored
			/// inline.
			/// </summary>
			public RaycastMovementSettingsLink RaycastMovementSettings;

			[TitleAttribute("Air")]
			public FP Gravity;
			public FP FallingGravity;
			public FP JumpReleaseGravity;

			public FP AirJumpSpeed;
			public FP AirMovmentAcceleration;
			public FP AirFriction;

			[TitleAttribute("Wall")]
			public FP WallFriction;
			public FP WallReleaseFriction;
			public FP HorizontalWallJumpSpeed;
			public FP VerticalWallJumpSpeed;
			public FP DirectionalWallJumpSpeed;

			public FP WallJumpTransitionRangeMin;
			public FP WallJumpTransitionRangeMax;

			[TitleAttribute("Ledge")]
			public FP LedgeJumpSpeed;
			public FP LedgeJumpStopPercent;
			public FP LedgeJumpDuration;

			[TitleAttribute("Jumping")]
			public bool GravityMethod;
			public FP JumpSpeed;
			public int MaxNumberOfAirJumps;
			public FP JumpReleaseVelocityPercent;

			[TitleAttribute("Dash")]
			public FP DashDuration;
			public FPAnimationCurve DashSpeedOverTime;
			public FP DashSpeedMultiplier;

			[TitleAttribute("Shooting")]
			public int MaxAmmunition;
			public int StartAmmunition;
			public FP ShotsPerSecond;
			public FP ShootStartDistance;
			public FP RecoilStrength;
			public FP SlideRecoil;

			[TitleAttribute("Death")]
			public FP RadialDeathForce;
			public FP DirectionDeathForce;
			public FP AngularDeathForce;
			public FP MaxAngularDeathRotation;
			public FP DeathRespawnDuration;
			public FP DeathReasemblyDuration;
			public FP DeathInvincibleDuration;
			public FPAnimationCurve ReasemblyEase;

			public BulletSettingLink Bullet;
		}
	}
}
