using Photon.Deterministic;
using Quantum.Retimed.Util;

namespace Quantum.Retimed.Systems {
	/// <summary>
	/// Places each hitbox part on its bone of the player's current animation pose, mirrored with the
	/// player. Parts whose player is gone are destroyed.
	/// </summary>
	public class PlayerSystem_ApplyHitboxPositions : SystemBase {
		public override unsafe void Update(Frame f) {
			var parts = f.GetAllPlayerHitboxParts();

			while (parts.Next()) {
				var part = parts.Current;
				var player = f.GetPlayer(part->Fields.Player);

				if (player == null) {
					f.DestroyPlayerHitboxPart(part);
					continue;
				}

				var skin = PlayerSystem.GetSkin(player);
				var animationSettings = skin.AnimationSettings;
				var bone = animationSettings.GetBonePosition(skin.HitboxBones[part->Fields.Index], player->PlayerAnimation);
				var root = player->PlayerAnimation.Direction ? animationSettings.RootOffset.FlipX() : animationSettings.RootOffset;

				part->Transform2D.Position = player->Transform2D.Position + root + bone.Position;
				part->Transform2D.Rotation = bone.Rotation;
			}
		}
	}
}
