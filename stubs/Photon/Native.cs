// Stand-in for Photon.Deterministic.Native (Photon Quantum): unmanaged memory for the frame's state blocks.
using System;
using System.Runtime.InteropServices;

namespace Photon.Deterministic {
  public static unsafe class Native {
    public static IntPtr Alloc(int size) { return (IntPtr)NativeMemory.Alloc((nuint)Math.Max(1, size)); }
    public static void Free(IntPtr memory) { NativeMemory.Free(memory.ToPointer()); }
    public static void Copy(void* destination, void* source, ulong size) { Buffer.MemoryCopy(source, destination, size, size); }
    public static void Zero(byte* memory, int size) { NativeMemory.Clear(memory, (nuint)size); }
  }
}
