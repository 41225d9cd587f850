// Stand-in for Photon.Deterministic.CRC64 (Photon Quantum): CRC-64 (ECMA-182, reflected) over raw memory,
// used for frame checksums.
namespace Photon.Deterministic {
  public static unsafe class CRC64 {
    static readonly ulong[] Table = CreateTable();

    static ulong[] CreateTable() {
      var table = new ulong[256];
      for (ulong i = 0; i < 256; ++i) {
        ulong crc = i;
        for (int j = 0; j < 8; ++j) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xC96C5795D7870F42UL : crc >> 1;
        table[i] = crc;
      }
      return table;
    }

    /// <summary>Continues the checksum crc over length bytes at data.</summary>
    public static ulong Calculate(ulong crc, byte* data, int length) {
      crc = ~crc;
      for (int i = 0; i < length; ++i) crc = Table[(byte)(crc ^ data[i])] ^ (crc >> 8);
      return ~crc;
    }
  }
}
