/*
 * Sequentially laid out, 4-byte-packed pair of pointers, one to an Entity and one to an Animator.
 */
namespace Quantum
{
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 4)]
	public unsafe struct AnimatorFilter
	{
		public Entity* Entity;
		public Animator* Animator;
	}
}
