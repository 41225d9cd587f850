using Photon.Deterministic;

namespace Quantum.Retimed.Systems {
	public class AchievementSystem : SystemBase {
		
		public const int AIRBORN_0_DURAITION = 10;
		public const int AIRBORN_1_DURAITION = 15;
		
		public const int OLD_BULLET_DURATION = 20;
		public const int SLOWMOTION_DURATION = 20;
		
		public override unsafe void OnInit(Frame f) {
			// No duration is running at the start.
			for (int i = 0; i < Constants.MAX_PLAYER_COUNT; i++) {
				var data = f.Global->Achievements.Players(i);
				data->AirborneStart = FP.MaxValue;
				data->BulletStart = FP.MaxValue;
				data->SlowmotionStart = FP.MaxValue;
			}
		}
		
		/// <summary>
		/// Measures for each player how long it stays in the air, keeps a bullet flying and stays in
		/// slow motion, and raises the achievement when such a run ends long enough. A missed shot or
		/// a death ends the run of kills counted for SixShotsSixKills.
		/// </summary>
		public override unsafe void Update(Frame f) {
			var achievements = &f.Global->Achievements;
			var players = f.GetAllPlayers();
			
			while (players.Next()) {
				var player = players.Current;
				var playerRef = player->Fields.PlayerRef;
				var data = achievements->Players((int) playerRef);
				var alive = PlayerSystem.IsActive(player);
				
				if (achievements->HasMissedAShot || !alive) data->CurrentCrateHitCount = 0;
				
				if (UpdateAndGetDuration(f, (int) playerRef, &data->AirborneStart, alive, player->PlayerMovement.Mode == MovementMode.Air, out var airborne)) {
					if (airborne >= AIRBORN_0_DURAITION) f.Events.SetAchievement(AchievementType.StayAirborne_0, playerRef);
					if (airborne >= AIRBORN_1_DURAITION) f.Events.SetAchievement(AchievementType.StayAirborne_1, playerRef);
				}
				
				if (UpdateAndGetDuration(f, (int) playerRef, &data->BulletStart, alive, HasBullet(f, player->EntityRef), out var bullet) && bullet >= OLD_BULLET_DURATION)
					f.Events.SetAchievement(AchievementType.OldBullet, playerRef);
				
				if (UpdateAndGetDuration(f, (int) playerRef, &data->SlowmotionStart, alive, player->SlowmotionCircle.IsActive, out var slowmotion) && slowmotion >= SLOWMOTION_DURATION)
					f.Events.SetAchievement(AchievementType.BeInSlowmotion, playerRef);
			}
			
			achievements->HasMissedAShot = false;
		}
		
		static unsafe bool HasBullet(Frame f, EntityRef shooter) {
			var bullets = f.GetAllBullets();
			
			while (bullets.Next()) {
				if (bullets.Current->BulletComponent.ShooterID == shooter) return true;
			}
			
			return false;
		}
		
		
		public static unsafe void SetMissedShotIfShooterIsPlayer(Frame f, EntityRef shooter) {
			if (shooter.Type == EntityTypes.Player) 
				f.Global->Achievements.HasMissedAShot = true;
		}
		
		
		//calculate duration until some condition is reached. (Bullet present <= specific time)
		public static unsafe bool UpdateAndGetDuration(
			Frame f, 
			int playerIndex, 
			FP* value, 
			bool alive,
			bool condition, 
			out FP duration) {
			
			// Both outputs are reset first, so every path that returns false reports a duration of
			// zero.
			duration = 0;
			FP time = f.Global->Time.Time;
			
			//which bullet has been around the longest?
			FP oldestBulletBornAt = *value;
			//safe new oldest bulletAt
			*value = FP.MaxValue;
			
			//can't measure duration with just one bullet left
			if (alive) {
				//set oldest time
				if (condition) {
					//can be negative
					if(oldestBulletBornAt >= time)
						*value = time;
					else
						*value = oldestBulletBornAt;
				}
				else {
					// A stored FP.MaxValue is never below the time, so no duration is reported
					// unless a start was recorded on an earlier frame.
					if (oldestBulletBornAt < time) {
						duration = time - oldestBulletBornAt;
						return true;
					}
				}
			}
			
			return false;
		}
	}
}
