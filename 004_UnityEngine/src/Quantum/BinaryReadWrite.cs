/*
 * Packs numbers and flags into a byte array and reads them back, always little-endian whatever the
 * machine's own order. BinaryPrimitives works on a span that starts at the given index. The
 * fixed-size calls leave the caller to add each field's width to the index. The variable-length
 * pair moves a shared ref index past the bytes it touched, so a reader must repeat the writer's
 * exact sequence of calls. FileHandle opens a file read-only and fills caller buffers from it in
 * order.
 */
using System;
using System.Buffers.Binary;

namespace Quantum
{
    /// <summary>
    /// Little-endian reads and writes at a byte index. The fixed-size ones leave the index to the
    /// caller; the variable-length int (7 bits a byte, high bit = more) advances it.
    /// </summary>
    public static class BinaryReadWrite
    {
        /// <summary>
        /// The span runs from index to the array's end; if fewer bytes than the value's width
        /// remain, BinaryPrimitives throws ArgumentOutOfRangeException and writes nothing.
        /// </summary>
        public static void WriteInt32(byte[] data, int index, int value) => BinaryPrimitives.WriteInt32LittleEndian(data.AsSpan(index), value);
        public static int ReadInt32(byte[] data, int index) => BinaryPrimitives.ReadInt32LittleEndian(data.AsSpan(index));
        public static void WriteInt64(byte[] data, int index, long value) => BinaryPrimitives.WriteInt64LittleEndian(data.AsSpan(index), value);
        public static long ReadInt64(byte[] data, int index) => BinaryPrimitives.ReadInt64LittleEndian(data.AsSpan(index));
        public static void WriteUInt64(byte[] data, int index, ulong value) => BinaryPrimitives.WriteUInt64LittleEndian(data.AsSpan(index), value);
        public static ulong ReadUInt64(byte[] data, int index) => BinaryPrimitives.ReadUInt64LittleEndian(data.AsSpan(index));
        public static void WriteSingle(byte[] data, int index, float value) => BinaryPrimitives.WriteSingleLittleEndian(data.AsSpan(index), value);
        public static float ReadSingle(byte[] data, int index) => BinaryPrimitives.ReadSingleLittleEndian(data.AsSpan(index));
        public static void WriteDouble(byte[] data, int index, double value) => BinaryPrimitives.WriteDoubleLittleEndian(data.AsSpan(index), value);
        public static double ReadDouble(byte[] data, int index) => BinaryPrimitives.ReadDoubleLittleEndian(data.AsSpan(index));
        public static void WriteBoolean(byte[] data, int index, bool value) => data[index] = value ? (byte)1 : (byte)0;
        /// <summary>
        /// Any nonzero byte reads as true, though WriteBoolean only ever stores 0 or 1.
        /// </summary>
        public static bool ReadBoolean(byte[] data, int index) => data[index] != 0;

        public static void WriteIntVL(byte[] data, ref int index, int value)
        {
            // The cast to uint makes every negative value take five bytes. For example, 300
            // (0x12C) is written as 0xAC (low seven bits 0x2C plus the more flag), then 0x02 (300
            // >> 7).
            var v = (uint)value;
            for (; v >= 0x80; v >>= 7)
                data[index++] = (byte)(v | 0x80);
            data[index++] = (byte)v;
        }

        public static int ReadIntVL(byte[] data, ref int index)
        {
            uint v = 0;
            for (int shift = 0; ; shift += 7)
            {
                var b = data[index++];
                // Each byte adds its low seven bits seven places above the previous one, so 0xAC
                // 0x02 gives 0x2C | 2 << 7 = 300. The loop stops only at a byte below 0x80;
                // without one, the array index throws IndexOutOfRangeException.
                v |= (uint)(b & 0x7F) << shift;
                if (b < 0x80)
                    return (int)v;
            }
        }
    }

    /// <summary>
    /// An open file read in order.
    /// </summary>
    public class FileHandle : IDisposable
    {
        /// <summary>
        /// The handle owns this stream and closes it in Dispose; each read continues where the last
        /// one stopped.
        /// </summary>
        readonly System.IO.Stream _stream;

        public FileHandle(string path)
        {
            _stream = System.IO.File.OpenRead(path);
        }

        public void ReadBytes(byte[] buffer, int offset, int length)
        {
            // ReadExactly waits until all length bytes are in the buffer and throws
            // EndOfStreamException if the file ends first.
            _stream.ReadExactly(buffer, offset, length);
        }

        public void Dispose()
        {
            _stream.Dispose();
        }
    }
}
