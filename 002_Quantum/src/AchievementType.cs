/*
 * Five achievement kinds, numbered 0 to 4 in declaration order.
 */
namespace Quantum
{
	public enum AchievementType
	{
		SixShotsSixKills,
		StayAirborne_0,
		StayAirborne_1,
		OldBullet,
		BeInSlowmotion,
	}
}
