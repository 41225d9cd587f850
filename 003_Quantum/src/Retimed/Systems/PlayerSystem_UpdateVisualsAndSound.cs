using System;
using Photon.Deterministic;
using Quantum.Retimed.Assets;
using Quantum.Retimed.Util;

namespace Quantum.Retimed.Systems {
	/// <summary>
	/// Picks each player's animation from its movement state, steps it through the frames of the
	/// skin's CharacterAnimationSettings and blends from the previous one; plays the landing and
	/// footstep effects.
	/// </summary>
	public class PlayerSystem_UpdateVisualsAndSound : SystemBase {
		/// <summary>
		/// Seconds over which a new animation blends in from the previous one.
		/// </summary>
		static readonly FP MixDuration = FP._0_10;

		public override unsafe void Update(Frame f) {
			var players = f.GetAllPlayers();

			while (players.Next()) {
				var player = players.Current;
				var animation = &player->PlayerAnimation;
				var movement = &player->PlayerMovement;
				var dt = PlayerSystem.DeltaTime(f, player);
				var animations = PlayerSystem.GetSkin(player).AnimationSettings.Animations;

				// A dead player's contact keeps the landing it died on; only an active player lands.
				if (movement->Contact.LandingSpeed > 0 && PlayerSystem.IsActive(player))
					EffectSystem.CreatePlayerLandEffects(f, PlayerSystem.Feet(player));

				var type = GetAnimationType(player, animations);
				if (type != animation->Current.Type) {
					animation->Previous = animation->Current;
					animation->Current = new AnimationState { Type = type };
					animation->MixPercentage = 0;
					animation->Time = 0;
				}

				animation->MixPercentage += dt / MixDuration;
				animation->Direction = InputSystem.GetLocalInput(f, player).LastValidMoveDirection < 0;

				var data = animations[(int) type];
				var previousFrame = FrameTime(data, animation->Time);
				animation->Time += dt;
				var frame = FrameTime(data, animation->Time);
				var lastFrame = data.Frames.Length - 1;

				animation->Current.StarFrameIndex = Math.Min(frame.AsInt, lastFrame);
				animation->Current.EndFrameIndex = Math.Min(animation->Current.StarFrameIndex + 1, lastFrame);
				animation->Current.FrameInterpolation = frame - animation->Current.StarFrameIndex;

				// A step sounds on the first frame and on the middle frame of each run cycle.
				if (type == CharacterAnimationType.Run && (previousFrame * 2 / data.Frames.Length).AsInt != (frame * 2 / data.Frames.Length).AsInt)
					EffectSystem.CreatePlayerStepEffects(f, PlayerSystem.Feet(player));
			}
		}

		/// <summary>
		/// The frame position of an animation after time seconds; a looping one wraps, another stops
		/// on its last frame.
		/// </summary>
		static FP FrameTime(CharacterAnimationSettings.AnimationData data, FP time) {
			var lastFrame = data.Frames.Length - 1;
			if (lastFrame == 0 || data.Duration == 0) return 0;
			var progress = time * data.Speed / data.Duration + data.Offset;
			progress = data.Loop ? FPMath.Repeat(progress, 1) : FPMath.Clamp01(progress);
			return progress * lastFrame;
		}

		public static unsafe CharacterAnimationType GetAnimationType(Player* player, CharacterAnimationSettings.AnimationData[] animations) {
			var movement = &player->PlayerMovement;

			if (!PlayerSystem.IsActive(player)) return CharacterAnimationType.Die;

			switch (movement->Mode) {
				case MovementMode.Dash: return CharacterAnimationType.Dash;
				case MovementMode.Ledge: return CharacterAnimationType.Ledge;
				case MovementMode.Wall: return CharacterAnimationType.Slide;
				case MovementMode.Air:
					if (movement->LedgeJumpEndTime > 0) return CharacterAnimationType.LedgeJump;
					return movement->Velocity.Y > 0 ? CharacterAnimationType.Jump : CharacterAnimationType.Fall;
			}

			if (movement->DuckState == DuckState.Sliding) return CharacterAnimationType.GroundSlide;
			if (movement->DuckState == DuckState.Ducking) return CharacterAnimationType.Duck;
			if (FPMath.Abs(movement->Velocity.X) > FP._0_50) return CharacterAnimationType.Run;
			// Landing plays once through before the idle.
			var land = animations[(int) CharacterAnimationType.Land];
			if (movement->Contact.LandingSpeed > 0 || player->PlayerAnimation.Current.Type == CharacterAnimationType.Land && player->PlayerAnimation.Time * land.Speed < land.Duration)
				return CharacterAnimationType.Land;
			return CharacterAnimationType.Idle;
		}
	}
}
