/*
 * Five button interaction modes; Disabled is zero and the default.
 */
namespace Quantum
{
	public enum ButtonInteraction
	{
		Disabled,
		Locked,
		Play,
		Ban,
		DifficultySelection,
	}
}
