using Photon.Deterministic;
using Quantum.Retimed.Util;

namespace Quantum.Retimed.Systems {
	/// <summary>
	/// Turns each player's input into velocity by movement mode: ground run, duck and slide, jump,
	/// air jumps, wall slide and wall jump, ledge hang and ledge jump, dash and the gravities. The
	/// contacts it reads were found by PlayerSystem_UpdatePosition in the previous frame.
	/// </summary>
	public class PlayerSystem_UpdateMovement : SystemBase {
		public override unsafe void Update(Frame f) {
			var settings = GameSettings.Instance.PlayerSettings;
			var players = f.GetAllPlayers();

			while (players.Next()) {
				var player = players.Current;
				// A dead player comes back at rest.
				if (!PlayerSystem.IsActive(player)) {
					player->PlayerMovement.Velocity = FPVector2.Zero;
					continue;
				}

				var input = InputSystem.GetLocalInput(f, player);
				var movement = &player->PlayerMovement;
				var contact = movement->Contact;
				var dt = PlayerSystem.DeltaTime(f, player);
				var time = player->LocalTime.Time;
				var velocity = movement->Velocity;
				int direction = input.MoveDirection;

				if (contact.Grounded) {
					movement->AirJumpCount = 0;
					movement->DashAvailable = true;
				}

				// A running dash owns the velocity until its duration ends.
				if (movement->Mode == MovementMode.Dash) {
					var dashTime = time - movement->DashStartTime;
					var progress = FPMath.Clamp01(dashTime / settings.DashDuration);
					velocity = movement->DashDirection * (settings.DashSpeedOverTime.Evaluate(progress) * settings.DashSpeedMultiplier);
					if (dashTime >= settings.DashDuration)
						movement->Mode = contact.Grounded ? MovementMode.Ground : MovementMode.Air;
					movement->Velocity = velocity;
					continue;
				}

				if (input.Dash.WasPressed && movement->DashAvailable) {
					movement->Mode = MovementMode.Dash;
					movement->DuckState = DuckState.None;
					movement->DashAvailable = false;
					movement->DashStartTime = time;
					// Without a stick direction the dash goes where the player faces.
					movement->DashDirection = input.MoveAngleAboveThreshold
						? FPMathUtil.DirectionFromAngle(input.MoveAngle)
						: new FPVector2(input.LastValidMoveDirection >= 0 ? 1 : -1, 0);
					movement->Velocity = movement->DashDirection * (settings.DashSpeedOverTime.Evaluate(0) * settings.DashSpeedMultiplier);
					EffectSystem.CreateSoundEffect(f, GameSettings.Instance.AudioSettings.PlayerDash, player->Transform2D.Position);
					f.Events.IncreaseStat(StatType.DashCount, player->Fields.PlayerRef, 1);
					continue;
				}

				// The ledge jump lifts the player straight up at a fixed speed, then keeps a share of it
				// so the air control carries the player onto the ledge.
				if (movement->LedgeJumpEndTime > 0) {
					if (time < movement->LedgeJumpEndTime) {
						velocity = new FPVector2(0, settings.LedgeJumpSpeed);
						movement->Velocity = velocity;
						continue;
					}
					velocity.Y = settings.LedgeJumpSpeed * settings.LedgeJumpStopPercent;
					movement->LedgeJumpEndTime = 0;
				}

				if (movement->Mode == MovementMode.Ledge) {
					if (input.Jump.WasPressed) {
						movement->LedgeJumpEndTime = time + settings.LedgeJumpDuration;
						movement->Mode = MovementMode.Air;
						movement->Velocity = new FPVector2(0, settings.LedgeJumpSpeed);
						continue;
					}
					// Pushing away, ducking or losing the ledge lets go.
					if (contact.LedgeDirection == movement->LedgeDirection && direction != -movement->LedgeDirection && !input.Ducking) {
						movement->Velocity = FPVector2.Zero;
						continue;
					}
					movement->Mode = MovementMode.Air;
				}

				if (contact.Grounded) {
					movement->Mode = MovementMode.Ground;
					velocity = UpdateGround(f, player, settings, input, velocity, dt, time);
				} else {
					velocity = UpdateAir(f, player, settings, input, velocity, dt, time);
				}

				movement->Velocity = velocity;
			}
		}

		static unsafe FPVector2 UpdateGround(Frame f, Player* player, Assets.PlayerSettings settings, LocalInput input, FPVector2 velocity, FP dt, FP time) {
			var movement = &player->PlayerMovement;
			int direction = input.MoveDirection;

			if (movement->DuckState == DuckState.Sliding) {
				velocity.X += direction * settings.GroundSlidingAcceleration * dt;
				velocity.X -= velocity.X * FPMath.Clamp01(settings.GroundSlidingFriction * dt);
				// Landing in a slide turns part of the fall into slide speed.
				if (movement->Contact.LandingSpeed > 0) {
					var momentum = FPMath.Min(movement->Contact.LandingSpeed * settings.VerticalGroundSlideMomentum, settings.MaxVerticalGroundSlideMomnetum);
					velocity.X += movement->SlideDirection * momentum;
				}
				if (!input.Sliding.IsDown || FPMath.Abs(velocity.X) < FP._0_10)
					movement->DuckState = input.Ducking ? DuckState.Ducking : DuckState.None;
			} else if (input.Sliding.WasPressed && time - movement->LastGroundSlideTime >= settings.GroundSlideInterval) {
				movement->DuckState = DuckState.Sliding;
				movement->LastGroundSlideTime = time;
				movement->SlideDirection = direction != 0 ? direction : (velocity.X < 0 ? -1 : 1);
				velocity.X = movement->SlideDirection * FPMath.Max(FPMath.Abs(velocity.X), settings.MaxGroundSlideStartSpeed);
			} else {
				movement->DuckState = input.Ducking ? DuckState.Ducking : DuckState.None;
				// Ducking players only slow down.
				if (movement->DuckState == DuckState.None)
					velocity.X += direction * settings.GroundMovementAcceleration * dt;
				// Friction proportional to speed gives a top speed of acceleration / friction.
				velocity.X -= velocity.X * FPMath.Clamp01(settings.GroundFriction * dt);
			}

			velocity.Y -= settings.Gravity * dt;

			if (input.Jump.WasPressed) {
				velocity.Y = settings.JumpSpeed;
				movement->Mode = MovementMode.Air;
				movement->DuckState = DuckState.None;
				movement->JumpReleased = false;
				EffectSystem.CreatePlayerJumpEffects(f, PlayerSystem.Feet(player));
			}

			return velocity;
		}

		static unsafe FPVector2 UpdateAir(Frame f, Player* player, Assets.PlayerSettings settings, LocalInput input, FPVector2 velocity, FP dt, FP time) {
			var movement = &player->PlayerMovement;
			var contact = movement->Contact;
			int direction = input.MoveDirection;

			movement->Mode = contact.WallDirection != 0 ? MovementMode.Wall : MovementMode.Air;
			movement->DuckState = DuckState.None;

			// After a wall jump the control in the air comes back over the transition range.
			var control = movement->WallJumpTime > 0
				? FPMathUtil.ClampedInverseLerp(settings.WallJumpTransitionRangeMin, settings.WallJumpTransitionRangeMax, time - movement->WallJumpTime)
				: FP._1;
			velocity.X += direction * settings.AirMovmentAcceleration * control * dt;
			velocity.X -= velocity.X * FPMath.Clamp01(settings.AirFriction * dt);

			// Jump release: either a stronger gravity while rising or a cut of the rising speed.
			var released = !input.Jump.IsDown;
			FP gravity;
			if (velocity.Y <= 0) {
				gravity = settings.FallingGravity;
			} else if (released && settings.GravityMethod) {
				gravity = settings.JumpReleaseGravity;
			} else {
				gravity = settings.Gravity;
				if (released && !movement->JumpReleased)
					velocity.Y *= settings.JumpReleaseVelocityPercent;
			}
			if (released) movement->JumpReleased = true;
			velocity.Y -= gravity * dt;

			if (movement->Mode == MovementMode.Wall && velocity.Y < 0) {
				var friction = direction == contact.WallDirection ? settings.WallFriction : settings.WallReleaseFriction;
				velocity.Y -= velocity.Y * FPMath.Clamp01(friction * dt);
			}

			if (contact.LedgeDirection != 0 && velocity.Y <= 0 && direction == contact.LedgeDirection) {
				movement->Mode = MovementMode.Ledge;
				movement->LedgeDirection = contact.LedgeDirection;
				return FPVector2.Zero;
			}

			if (!input.Jump.WasPressed) return velocity;

			movement->JumpReleased = false;
			if (movement->Mode == MovementMode.Wall) {
				velocity.X = -contact.WallDirection * settings.HorizontalWallJumpSpeed + direction * settings.DirectionalWallJumpSpeed;
				velocity.Y = settings.VerticalWallJumpSpeed;
				movement->WallJumpTime = time;
				movement->Mode = MovementMode.Air;
				EffectSystem.CreatePlayerJumpEffects(f, PlayerSystem.Feet(player));
			} else if (movement->AirJumpCount < settings.MaxNumberOfAirJumps) {
				velocity.Y = settings.AirJumpSpeed;
				movement->AirJumpCount++;
				EffectSystem.CreateSoundEffect(f, GameSettings.Instance.AudioSettings.PlayerAirJump, player->Transform2D.Position);
				EffectSystem.CreateParticleEffect(f, GameSettings.Instance.ParticleSettings.AirJump, player->Transform2D.Position);
			}

			return velocity;
		}
	}
}
