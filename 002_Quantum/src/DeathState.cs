/*
 * Six death states; the trailing EnumCount equals 6, their count.
 */
namespace Quantum
{
	public enum DeathState
	{
		Alive,
		Disabled,
		Dead,
		Respawn,
		Reasembly,
		Invincible,
		EnumCount
	}
}
