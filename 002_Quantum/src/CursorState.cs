/*
 * Three cursor states; Hover is zero and the default.
 */
namespace Quantum
{
	public enum CursorState
	{
		Hover,
		Press,
		Click,
	}
}
