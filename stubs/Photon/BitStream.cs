// Stand-in for Photon.Deterministic.BitStream (Photon Quantum): a bit-addressed read/write stream used
// for commands, round settings and frame snapshots. Position counts bits.
using System;
using System.Text;

namespace Photon.Deterministic {
  public class BitStream {
    byte[] _data;
    int    _lengthBits;  // bits that hold data (written so far, or the whole array when reading)

    public int  Position { get; set; }
    public bool Writing  { get; set; }
    public bool Reading  { get => !Writing; set => Writing = !value; }

    public BitStream(int capacityBytes) { _data = new byte[Math.Max(1, capacityBytes)]; Writing = true; }
    public BitStream(byte[] data) { _data = data; _lengthBits = data.Length * 8; }

    public void Reset() {
      Array.Clear(_data, 0, _data.Length);
      Position    = 0;
      _lengthBits = 0;
    }

    public bool CanRead(int bits) { return bits >= 0 && (long)Position + bits <= _lengthBits; }

    public byte[] ToArray() {
      var result = new byte[(Math.Max(Position, _lengthBits) + 7) >> 3];
      Array.Copy(_data, result, result.Length);
      return result;
    }

    void WriteBits(ulong value, int bits) {
      int needed = (Position + bits + 7) >> 3;
      if (needed > _data.Length) Array.Resize(ref _data, Math.Max(needed, _data.Length * 2));
      for (int i = 0; i < bits; ++i, ++Position) {
        int mask = 1 << (Position & 7);
        if (((value >> i) & 1) != 0) _data[Position >> 3] |= (byte)mask;
        else _data[Position >> 3] &= (byte)~mask;
      }
      if (Position > _lengthBits) _lengthBits = Position;
    }

    ulong ReadBits(int bits) {
      if (!CanRead(bits)) throw new InvalidOperationException("BitStream: read past the end");
      ulong value = 0;
      for (int i = 0; i < bits; ++i, ++Position) {
        if ((_data[Position >> 3] & (1 << (Position & 7))) != 0) value |= 1UL << i;
      }
      return value;
    }

    public void WriteByte(byte value) { WriteBits(value, 8); }
    public byte ReadByte() { return (byte)ReadBits(8); }
    public void WriteInt(int value) { WriteBits((uint)value, 32); }
    public int  ReadInt() { return (int)(uint)ReadBits(32); }
    public void WriteFPVector2(FPVector2 value) { WriteBits((ulong)value.X.RawValue, 64); WriteBits((ulong)value.Y.RawValue, 64); }
    public FPVector2 ReadFPVector2() { return new FPVector2(new FP { RawValue = (long)ReadBits(64) }, new FP { RawValue = (long)ReadBits(64) }); }

    public void ReadByteArray(byte[] data, int count) {
      for (int i = 0; i < count; ++i) data[i] = ReadByte();
    }

    public void WriteByteArrayLengthPrefixed(byte[] data) {
      WriteInt(data == null ? -1 : data.Length);
      if (data != null) foreach (var b in data) WriteByte(b);
    }

    public byte[] ReadByteArrayLengthPrefixed() {
      int length = ReadInt();
      if (length < 0) return null;
      if (length > int.MaxValue / 8 || !CanRead(length * 8)) throw new InvalidOperationException("BitStream: bad array length");
      var data = new byte[length];
      ReadByteArray(data, length);
      return data;
    }

    public void Serialize(ref bool value) {
      if (Writing) WriteBits(value ? 1UL : 0UL, 1); else value = ReadBits(1) != 0;
    }
    public void Serialize(ref int value) {
      if (Writing) WriteInt(value); else value = ReadInt();
    }
    public void Serialize(ref ulong value) {
      if (Writing) WriteBits(value, 64); else value = ReadBits(64);
    }
    public void Serialize(ref FP value) {
      if (Writing) WriteBits((ulong)value.RawValue, 64); else value = new FP { RawValue = (long)ReadBits(64) };
    }
    public void Serialize(ref FPVector2 value) {
      if (Writing) WriteFPVector2(value); else value = ReadFPVector2();
    }
    public void Serialize(ref string value) {
      if (Writing) {
        WriteByteArrayLengthPrefixed(value == null ? null : Encoding.UTF8.GetBytes(value));
      } else {
        var bytes = ReadByteArrayLengthPrefixed();
        value = bytes == null ? null : Encoding.UTF8.GetString(bytes);
      }
    }
  }
}
