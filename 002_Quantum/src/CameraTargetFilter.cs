/*
 * Sequential, 4-byte-packed struct holding an Entity pointer and a CameraTarget pointer.
 */
namespace Quantum
{
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 4)]
	public unsafe struct CameraTargetFilter
	{
		public Entity* Entity;
		public CameraTarget* CameraTarget;
	}
}
