/*
 * Icicle tuning asset: laying and respawn durations, gravity, destroy force and tip offset. It
 * also holds collider polygon points, death, wall and danger shapes, and default part positions.
 */
using System;
using Photon.Deterministic;
using Sirenix.OdinInspector;

namespace Quantum
{
	namespace Retimed.Assets
	{
		[Serializable]
		[ScriptableObjectAsset]
		public class IcicleSettings
		{
			public FP LayingDuration;
			public FP RespawnDuration;

			public FP Gravity;
			public FP DestroyForce;
			public FPVector2 TipOffset;

			public FPVector2[] Collider;

			public DynamicShapeConfig DeathTrigger;
			public DynamicShapeConfig WallCollider;
			public Collider2D DangerTrigger;

			public FPVector2[] DefaultPartPositions;
		}
	}
}
