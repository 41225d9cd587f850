/*
 * Flag enum naming component kinds with one bit each, from 1 up to 2^32. Kinds can therefore be
 * combined with bitwise OR and tested with AND.
 */
using System;

namespace Quantum
{
    [Flags]
	public enum ComponentTypes : long
	{
		DynamicBody = 1,
		Transform2D = 2,
		Animator = 4,
		Prefab = 8,
		Transform2DVertical = 16,
		NavMeshAgent = 32,
		DynamicBody3D = 64,
		Transform3D = 128,
		LocalTime = 256,
		LifeSpan = 512,
		PlayerMovement = 1024,
		RaycastMovement = 2048,
		Shots = 4096,
		CameraTarget = 8192,
		PlayerSkin = 16384,
		BulletComponent = 32768,
		TeamID = 65536,
		RespawnableAmmunition = 131072,
		PlayerDeath = 262144,
		Destruction = 524288,
		PlayerHitbox = 1048576,
		Score = 2097152,
		PlayerAnimation = 4194304,
		SlowmotionCircle = 8388608,
		DangerTrigger = 16777216,
		DeathTrigger = 33554432,
		BulletDestroyTrigger = 67108864,
		Teleportable = 134217728,
		EnemyShooting = 268435456,
		EnemyTarget = 536870912,
		Enemy = 1073741824,
		/// <summary>
		/// TransformParent (2^31) and DynamicWall (2^32) lie outside the int range, so the enum
		/// must be backed by long.
		/// </summary>
		TransformParent = 2147483648,
		DynamicWall = 4294967296
	}
}
