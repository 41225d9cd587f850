/*
 * Six selection states in order; Empty is zero and the default.
 */
namespace Quantum
{
	public enum CharacterSelectionState
	{
		Empty,
		PressToJoin,
		TeamSelection,
		CharacterSelection,
		Selected,
		Ready,
	}
}
