/*
 * Update reads each active player's local input and local time, lets the shot through only on a
 * fresh press once NextShotTime has passed, and hands the bullet itself to CreateBullet.
 * CreateBullet is public and static, so it only needs a frame, a shooter and a start pose.
 */
using Photon.Deterministic;
using Quantum.Retimed.Util;

namespace Quantum.Retimed.Systems {
	/// <summary>
	/// Each press of Fire, at most ShotsPerSecond times a second, spends one round and fires a bullet
	/// in the aim direction; the recoil pushes the player back. Without ammunition only the empty
	/// shot sounds.
	/// </summary>
	public class PlayerSystem_Shooting : SystemBase {
		public override unsafe void Update(Frame f) {
			var settings = GameSettings.Instance.PlayerSettings;
			var players = f.GetAllPlayers();

			while (players.Next()) {
				var player = players.Current;
				if (!PlayerSystem.IsActive(player)) continue;

				var input = InputSystem.GetLocalInput(f, player);
				var shots = &player->Shots;
				var time = player->LocalTime.Time;

				// Both the gate and NextShotTime use the player's own LocalTime clock, not the
				// frame's global time.
				if (!input.Fire.WasPressed || time < shots->NextShotTime) continue;

				// The cooldown is set before the ammunition check, so empty clicks are
				// rate-limited too. For example, ShotsPerSecond 4 gives a next shot 0.25 later.
				shots->NextShotTime = time + 1 / settings.ShotsPerSecond;

				if (shots->Count <= 0) {
					EffectSystem.CreateSoundEffect(f, GameSettings.Instance.AudioSettings.EmptyShot, player->Transform2D.Position);
					continue;
				}

				shots->Count--;

				// AimingAngle is in degrees; the bullet's rotation and direction use radians.
				var angle = input.AimingAngle * FP.Deg2Rad;
				var direction = FPMathUtil.DirectionFromRadAngle(angle);
				var start = player->Transform2D.Position + direction * settings.ShootStartDistance;

				CreateBullet(f, player, settings.Bullet, start, angle);

				var recoil = player->PlayerMovement.DuckState == DuckState.Sliding ? settings.SlideRecoil : settings.RecoilStrength;
				// Recoil is subtracted along the aim, so a shot aimed right pushes the player
				// left.
				player->PlayerMovement.Velocity -= direction * recoil;

				EffectSystem.CreateParticleEffect(f, GameSettings.Instance.ParticleSettings.MuzzleFlash, start, angle);
			}
		}

		public static unsafe Bullet* CreateBullet(Frame f, Player* shooter, BulletSettingLink settings, FPVector2 start, FP angle) {
			var bullet = f.CreateBullet();
			bullet->Transform2D.Position = start;
			bullet->Transform2D.Rotation = angle;
			bullet->TeamID.ID = shooter->TeamID.ID;
			bullet->BulletComponent.Settings = settings;
			bullet->BulletComponent.ShooterID = shooter->EntityRef;
			bullet->BulletComponent.ColorID = shooter->PlayerSkin.ColorID;
			bullet->BulletComponent.Velocity = FPMathUtil.DirectionFromRadAngle(angle) * GameSettings.Instance.GeneralBulletSettings.DefaultSpeed;
			bullet->BulletComponent.WallBounceLeft = GameSettings.Instance.Modifier.BulletBounceCount;
			bullet->LocalTime.Reset();
			// Slows the players it comes close to, as the bullet rules of the modifier allow.
			bullet->DangerTrigger.Trigger = GameSettings.Instance.GeneralBulletSettings.DangerTrigger;
			bullet->DangerTrigger.Owner = shooter->EntityRef;
			bullet->DangerTrigger.SlowOwnEntityID = GameSettings.Instance.Modifier.SlowOwnBullet;
			bullet->DangerTrigger.SlowOwnTeamID = GameSettings.Instance.Modifier.SlowTeamBullet;
			*bullet->BulletComponent.Positions(0) = start;
			bullet->BulletComponent.PositionCount = 1;
			return bullet;
		}
	}
}
