/*
 * Reinterprets the 64 bits of a ulong as a long and back, unchanged, so ulong.MaxValue maps to -1.
 */
namespace Quantum;

public static class ChecksumFileHelper {  
  public static unsafe long UlongToLong(ulong value) => (*(long*)&value);
  public static unsafe ulong LongToULong(long value) => (*(ulong*)&value);
}
