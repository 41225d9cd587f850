// Stand-in for Photon.Deterministic.ByteUtils (Photon Quantum): packs byte blocks into one array (each
// block prefixed by its length) and reads them back; used by frame snapshots.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;

namespace Photon.Deterministic {
  public static class ByteUtils {
    public static byte[] PackByteBlocks(params byte[][] blocks) {
      using (var stream = new MemoryStream())
      using (var writer = new BinaryWriter(stream)) {
        foreach (var block in blocks) {
          writer.Write(block.Length);
          writer.Write(block);
        }
        writer.Flush();
        return stream.ToArray();
      }
    }

    public static IEnumerable<byte[]> ReadByteBlocks(byte[] data) {
      int offset = 0;
      while (offset + 4 <= data.Length) {
        int length = BinaryPrimitives.ReadInt32LittleEndian(data.AsSpan(offset));
        offset += 4;
        if (length < 0 || offset + length > data.Length) throw new InvalidDataException("ByteUtils: bad block length");
        var block = new byte[length];
        Array.Copy(data, offset, block, 0, length);
        offset += length;
        yield return block;
      }
    }
  }
}
