/*
 * Sequential, 4-byte-packed struct holding an Entity pointer and a DangerTrigger pointer.
 */
namespace Quantum
{
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 4)]
	public unsafe struct DangerTriggerFilter
	{
		public Entity* Entity;
		public DangerTrigger* DangerTrigger;
	}
}
