using Photon.Deterministic;
using Quantum.Retimed.Util;

namespace Quantum.Retimed.Systems {
	/// <summary>
	/// Pushes overlapping players apart sideways. Two players overlap when boxes of RepulsionExtends
	/// around their centres meet; the push grows along RepulsionStrength from RepulsionRadius apart
	/// to no distance, up to MaxRepulsionStrength.
	/// </summary>
	public class PlayerSystem_ApplyAccelerations : SystemBase {
		public override unsafe void Update(Frame f) {
			var settings = GameSettings.Instance.PlayerSettings;
			var players = f.GetAllPlayers();

			while (players.Next()) {
				var player = players.Current;
				if (!PlayerSystem.IsActive(player)) continue;

				var center = player->Transform2D.Position;
				var others = f.GetAllPlayers();

				while (others.Next()) {
					var other = others.Current;
					if (other == player || !PlayerSystem.IsActive(other)) continue;

					var otherCenter = other->Transform2D.Position;
					if (!PhysicsUtil.AABBOverlap(center, settings.RepulsionExtends, otherCenter, settings.RepulsionExtends)) continue;

					var distance = center.X - otherCenter.X;
					// Players on the same spot part by their order in memory.
					int side = distance != 0 ? FPMath.SignInt(distance) : (player < other ? -1 : 1);
					var closeness = FPMathUtil.ClampedInverseLerp(settings.RepulsionRadius, 0, FPMath.Abs(distance));
					var strength = settings.RepulsionStrength.Evaluate(closeness) * settings.MaxRepulsionStrength;

					player->PlayerMovement.Velocity.X += side * strength * PlayerSystem.DeltaTime(f, player);
				}
			}
		}
	}
}
