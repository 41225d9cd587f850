using Photon.Deterministic;

namespace Quantum.Retimed.Systems {
	public class AchievementSystem : SystemBase {
		
		public const int AIRBORN_0_DURAITION = 10;
		public const int AIRBORN_1_DURAITION = 15;
		
		public const int OLD_BULLET_DURATION = 20;
		public const int SLOWMOTION_DURATION = 20;
		
		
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
