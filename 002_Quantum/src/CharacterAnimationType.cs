/*
 * Thirteen animation kinds, numbered from Idle at 0 to Dash at 12.
 */
namespace Quantum
{
	public enum CharacterAnimationType
	{
		Idle,
		Run,
		Duck,
		GroundSlide,

		Jump,
		Fall,
		Land,
		
		Slide,
		Ledge,
		LedgeJump,
		
		Die,
		Victory,
		Dash,
	}
}
