/*
 * Asset of sound effect links grouped under Odin inspector titles. The groups cover player
 * respawn, dash and air jump, weapon and ammunition events, character selection, icicle events,
 * round countdown, and story mode enemy and capsule events. The asset only stores links; nothing
 * here plays them.
 */
using Sirenix.OdinInspector;
using System;

namespace Quantum
{
	namespace Retimed.Assets
	{
		[Serializable]
		[ScriptableObjectAsset]
		public class SoundEffectSettings
		{
			[TitleAttribute("Player")]
			public SoundEffectLink PlayerRespawn;
			public SoundEffectLink PlayerDash;
			public SoundEffectLink PlayerAirJump;

			[TitleAttribute("Weapon/Ammunition")]
			public SoundEffectLink EmptyShot;
			public SoundEffectLink BulletvBulletReflect;
			public SoundEffectLink BulletvBulletDestroyAndReflect;
			public SoundEffectLink BulletvBulletDestroy;
			public SoundEffectLink AmmunitionPickup;
			public SoundEffectLink AmmunitionRespawn;

			[TitleAttribute("Character selection")]
			public SoundEffectLink CharacterSelection;

			/// <summary>
			/// No new title precedes these gate and pipe sounds, so the inspector lists them under
			/// Character selection.
			/// </summary>
			public SoundEffectLink GateOpening;
			public SoundEffectLink GateClosing;
			public SoundEffectLink PipeTravel;

			[TitleAttribute("Icicle")]
			public SoundEffectLink IceLosen;
			public SoundEffectLink IceDestroy;
			public SoundEffectLink IceDrop;

			[TitleAttribute("Round")]
			public SoundEffectLink CountdownBase;
			public SoundEffectLink CountdownFinal;

			[TitleAttribute("StoryMode")]
			public SoundEffectLink CapsuleArrival;
			public SoundEffectLink CapsuleLand;
			public SoundEffectLink JumperJump;
			public SoundEffectLink BombSpawn;
			public SoundEffectLink BombBounce;
			public SoundEffectLink BombExplode;
			public SoundEffectLink SniperAim;
			public SoundEffectLink WalkerCharge;
			public SoundEffectLink WalkerCrash;
		}
	}
}
