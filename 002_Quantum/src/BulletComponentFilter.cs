/*
 * Sequential, 4-byte-packed struct holding an Entity pointer next to a BulletComponent pointer.
 */
namespace Quantum
{
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 4)]
	public unsafe struct BulletComponentFilter
	{
		public Entity* Entity;
		public BulletComponent* BulletComponent;
	}
}
