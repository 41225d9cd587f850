/*
 * Sequential, 4-byte-packed struct pairing an Entity pointer with a BulletDestroyTrigger pointer.
 */
namespace Quantum
{
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 4)]
	public unsafe struct BulletDestroyTriggerFilter
	{
		public Entity* Entity;
		public BulletDestroyTrigger* BulletDestroyTrigger;
	}
}
