using Photon.Deterministic;
using Quantum.Core;
using Quantum.Retimed.Util;

namespace Quantum.Retimed.Systems {
	/// <summary>
	/// Moves each player by its velocity against the level, first sideways and then up or down, with
	/// three rays along the leading side of its shape; a blocked axis loses its speed. Afterwards two
	/// rays at LowerRayYOffset and UperRayYOffset above the feet, RayLength beyond each side, find a
	/// climbable wall (both hit) or a ledge (only the lower one hits).
	/// </summary>
	public class PlayerSystem_UpdatePosition : SystemBase {
		/// <summary>
		/// Rays start this far inside the shape, so a player touching a wall still finds it.
		/// </summary>
		static readonly FP Skin = FP._0_02;

		public override unsafe void Update(Frame f) {
			var settings = GameSettings.Instance.PlayerSettings;
			var players = f.GetAllPlayers();

			while (players.Next()) {
				var player = players.Current;
				if (!PlayerSystem.IsActive(player)) continue;

				var movement = &player->PlayerMovement;
				var teamID = player->TeamID.ID;
				var wasGrounded = movement->Contact.Grounded;
				var move = movement->Velocity * PlayerSystem.DeltaTime(f, player);
				var origins = GetRaycastOrigins(player->Transform2D.Position, settings.Shape.BoxExtents);
				var contact = new PlayerCollisionState();

				if (move.X != 0) {
					int side = FPMath.SignInt(move.X);
					var origin = new FPVector2(origins.Center.X + side * origins.HorizontalOffset, origins.BottomLeft.Y);
					if (Cast(f, origin, new FPVector2(side, 0), FPMath.Abs(move.X), new FPVector2(0, origins.VerticalOffset), teamID, true, out var allowed)) {
						move.X = side * allowed;
						movement->Velocity.X = 0;
					}
					origins = Offset(origins, new FPVector2(move.X, 0));
				}

				// Standing still still probes a little below the feet, so the ground is kept.
				int vertical = move.Y > 0 ? 1 : -1;
				var verticalOrigin = vertical > 0 ? new FPVector2(origins.BottomLeft.X, origins.Center.Y + origins.VerticalOffset) : origins.BottomLeft;
				// Passable platforms only stop a player from above.
				if (Cast(f, verticalOrigin, new FPVector2(0, vertical), FPMath.Abs(move.Y), new FPVector2(origins.HorizontalOffset, 0), teamID, vertical > 0, out var allowedY)) {
					move.Y = vertical * allowedY;
					if (vertical < 0) {
						contact.Grounded = true;
						contact.LandingSpeed = wasGrounded ? 0 : -movement->Velocity.Y;
					}
					movement->Velocity.Y = 0;
				}
				origins = Offset(origins, new FPVector2(0, move.Y));

				player->Transform2D.Position = origins.Center;

				var feet = origins.Bottom.Y - Skin;
				for (int side = 1; side >= -1; side -= 2) {
					var x = origins.Center.X + side * origins.HorizontalOffset;
					var direction = new FPVector2(side, 0);
					var distance = Skin + settings.RayLength;
					var lower = f.FirstLevelRaycastHit(new FPVector2(x, feet + settings.LowerRayYOffset), direction, distance, out _, teamID, true, true, false);
					var upper = f.FirstLevelRaycastHit(new FPVector2(x, feet + settings.UperRayYOffset), direction, distance, out _, teamID, true, true, false);

					if (lower && upper) contact.WallDirection = side;
					else if (lower) contact.LedgeDirection = side;
				}

				movement->Contact = contact;
				// The camera looks ahead along the player's way.
				player->CameraTarget.Velocity = movement->Velocity;
			}
		}

		/// <summary>
		/// Casts three parallel rays from origin, origin + spread and origin + 2 * spread, and returns
		/// how far the shape may move before the nearest hit.
		/// </summary>
		static bool Cast(Frame f, FPVector2 origin, FPVector2 direction, FP distance, FPVector2 spread, int teamID, bool excludePassable, out FP allowed) {
			allowed = distance;
			var found = false;
			for (int i = 0; i < 3; i++) {
				if (f.FirstLevelRaycastHit(origin + spread * i, direction, distance + Skin, out var hit, teamID, false, excludePassable, false)) {
					var hitDistance = FPMath.Max(FPVector2.Dot(hit.Point - (origin + spread * i), direction) - Skin, 0);
					if (hitDistance <= allowed) {
						allowed = hitDistance;
						found = true;
					}
				}
			}
			return found;
		}

		/// <summary>
		/// Origins on the shape around position, drawn in by Skin.
		/// </summary>
		static CharacterRaycastOrigins GetRaycastOrigins(FPVector2 position, FPVector2 extents) {
			var origins = new CharacterRaycastOrigins();
			origins.HorizontalOffset = extents.X - Skin;
			origins.VerticalOffset = extents.Y - Skin;
			origins.Center = position;
			origins.Bottom = position - new FPVector2(0, origins.VerticalOffset);
			origins.BottomLeft = origins.Bottom - new FPVector2(origins.HorizontalOffset, 0);
			origins.BottomRight = origins.Bottom + new FPVector2(origins.HorizontalOffset, 0);
			origins.Left = origins.Center - new FPVector2(origins.HorizontalOffset, 0);
			return origins;
		}

		static CharacterRaycastOrigins Offset(CharacterRaycastOrigins origins, FPVector2 offset) {
			origins.Center += offset;
			origins.Bottom += offset;
			origins.BottomLeft += offset;
			origins.BottomRight += offset;
			origins.Left += offset;
			return origins;
		}
	}
}
