using System;
using System.Text;

namespace Quantum
{
    public struct BufferRegion
    {
        public Buffer Buffer;

        public int Index;
        public int Size;

        public BufferRegion(Buffer buffer, int size)
        {
            Buffer = buffer;
            Index = buffer.Index;
            Size = size;
        }

        public bool Equal(BufferRegion other)
        {
            return (1
                 & (Index == other.Index ? 1 : 0)
                 & (Size == other.Size ? 1 : 0)
                 ) != 0;
        }

        public void WriteInt32(int value)
        {
            BinaryReadWrite.WriteInt32(Buffer.Data, Index, value);
        }

        public int WriteSize()
        {
            var size = Buffer.Index - Index - 4;
            BinaryReadWrite.WriteInt32(Buffer.Data, Index, size);
            return size;
        }

        public void WriteSize(int value)
        {
            BinaryReadWrite.WriteInt32(Buffer.Data, Index, value);
        }

        public void AssertEndOfSize()
        {
#if QUANTUM_DEBUG
            if (Index + Size != Buffer.Index)
            {
                throw new Exception(String.Format("Unexpected end index. Expected: {0} Actual: {1} Region: [{2}, {3}]", Index + Size, Buffer.Index, Index, Size));
            }
#endif
        }
    }

    public class Buffer
    {
        public byte[] Data;

        public int   Index;
        public int   Length;

        // UTF8 encoding, no byte order mark, throw exception on invalid sequence.
        public System.Text.Encoding Encoding = new System.Text.UTF8Encoding(false, true);

        Buffer()
        {
        }

        public Buffer(int bufferSize)
        {
            Data = new byte[bufferSize];

            Index = 0;
            Length = 0;
        }

        public Buffer(byte[] data)
        {
            Data = data;

            Index = 0;
            Length = data.Length;
        }

        public void Clear()
        {
            Index = 0;
            Length = 0;
        }

        public bool Equal(Buffer other)
        {
            var result = true;

            result &= Quantum.Retimed.Util.ArrayUtil.Equal(Data, other.Data);

            result &= (Length == other.Length);
            return result;
        }

        public Buffer Clone()
        {
            return new Buffer()
            {
                Data = Quantum.Retimed.Util.ArrayUtil.CloneArray(Data),
                Index = Index,
                Length = Length,
            };
        }

        public void Clone(ref Buffer target)
        {
            if (target.Data.Length < Data.Length)
                target.Data = new byte[Data.Length];

            Array.Copy(Data, target.Data, Data.Length);
            target.Index = Index;
            target.Length = Length;
        }

        public BufferRegion ReserveInt32()
        {
            return Reserve(4);
        }

        public BufferRegion ReserveSize()
        {
            return Reserve(4);
        }

        public void WriteSize(int size)
        {
            WriteInt32(size);
        }

        public void WriteSmallSize(int size)
        {
            WriteIntVL(size);
        }

        BufferRegion Reserve(int size)
        {
            var bufferSize = new BufferRegion()
            {
                Buffer = this,
                Index = Index,
                Size = size
            };

            Index += size;
            Length = Index;

            return bufferSize;
        }

        public BufferRegion ReadSize()
        {
            var size = ReadInt32();

            var bufferSize = new BufferRegion()
            {
                Buffer = this,
                Index = Index,
                Size = size
            };

            return bufferSize;
        }

        public BufferRegion ReadAndConsumeSize()
        {
            var size = ReadInt32();

            var bufferSize = new BufferRegion()
            {
                Buffer = this,
                Index = Index,
                Size = size
            };
            Index += bufferSize.Size;

            return bufferSize;
        }

        public BufferRegion ReadSmallSize()
        {
            var size = ReadIntVL();

            var bufferSize = new BufferRegion()
            {
                Buffer = this,
                Index = Index,
                Size = size
            };

            return bufferSize;
        }

        public BufferRegion ReadAndConsumeSmallSize()
        {
            var size = ReadIntVL();

            var bufferSize = new BufferRegion()
            {
                Buffer = this,
                Index = Index,
                Size = size
            };
            Index += bufferSize.Size;

            return bufferSize;
        }


        public byte[] ReadBytes(int length)
        {
            var result = new byte[length];

            Array.Copy(Data, Index, result, 0, length);

            Index += length;

            return result;
        }

        public void WriteBytes(byte[] data, int length)
        {
            Array.Copy(data, 0, Data, Index, length);
            Index += length;
            Length = Index;
        }

        public void WriteBytes(byte[] data, int startIndex, int length)
        {
            Array.Copy(data, startIndex, Data, Index, length);
            Index += length;
            Length = Index;
        }


        public void WriteBytes(BufferRegion region)
        {
            Array.Copy(region.Buffer.Data, region.Index, Data, Index, region.Size);
            Index += region.Size;
            Length = Index;
        }

        public void WriteBytes(System.IO.Stream stream, int length)
        {
            stream.ReadExactly(Data, Index, length);
            Index += length;
            Length = Index;
        }

        public void WriteBytes(FileHandle handle, int length)
        {
            handle.ReadBytes(Data, Index, length);
            Index += length;
            Length = Index;
        }

        public void CopyBytes(Buffer source, int length)
        {
            Array.Copy(source.Data, source.Index, Data, Index, length);
            source.Index += length;
            Index += length;
            Length = Index;
        }

        public void WriteEntireBuffer(Buffer source)
        {
            Array.Copy(source.Data, 0, Data, Index, source.Length);
            Index += source.Length;
            Length = Index;
        }

        public void CopyIntVL(Buffer source)
        {
            WriteIntVL(source.ReadIntVL());
        }

        public void CopyRegion(Buffer source)
        {
            var length = source.ReadInt32();
            WriteInt32(length);
            CopyBytes(source, length);
        }

        public void CopySmallRegion(Buffer source)
        {
            var length = source.ReadIntVL();
            WriteIntVL(length);
            CopyBytes(source, length);
        }

        public void CopySmallRegionToRegion(Buffer source)
        {
            var length = source.ReadIntVL();
            WriteInt32(length);
            CopyBytes(source, length);
        }

        public void CopyRegionToSmallRegion(Buffer source)
        {
            var length = source.ReadInt32();
            WriteIntVL(length);
            CopyBytes(source, length);
        }

        public void WriteIntVL(int value)
        {
            BinaryReadWrite.WriteIntVL(Data, ref Index, value);
            Length = Index;
        }

        public int ReadIntVL()
        {
            var value = BinaryReadWrite.ReadIntVL(Data, ref Index);

            return value;
        }

        public void WriteByte(byte value)
        {
            Data[Index] = value;
            Index++;
            Length = Index;
        }

        public byte ReadByte()
        {
            var result = Data[Index];
            Index++;
            return result;
        }

        public void WriteInt32(int value)
        {
            BinaryReadWrite.WriteInt32(Data, Index, value);
            Index += 4;
            Length = Index;
        }

        public int ReadInt32()
        {
            var result = BinaryReadWrite.ReadInt32(Data, Index);
            Index += 4;

            return result;
        }

        public void WriteInt64(long value)
        {
            BinaryReadWrite.WriteInt64(Data, Index, value);
            Index += 8;
            Length = Index;
        }

        public long ReadInt64()
        {
            var result = BinaryReadWrite.ReadInt64(Data, Index);
            Index += 8;

            return result;
        }

        public void WriteUInt64(ulong value)
        {
            BinaryReadWrite.WriteUInt64(Data, Index, value);
            Index += 8;
            Length = Index;
        }

        public ulong ReadUInt64()
        {
            var result = BinaryReadWrite.ReadUInt64(Data, Index);
            Index += 8;

            return result;
        }

        public void WriteSingle(float value)
        {
            BinaryReadWrite.WriteSingle(Data, Index, value);
            Index += 4;
            Length = Index;
        }

        public float ReadSingle()
        {
            var result = BinaryReadWrite.ReadSingle(Data, Index);
            Index += 4;

            return result;
        }

        public void WriteDouble(double value)
        {
			BinaryReadWrite.WriteDouble(Data, Index, value);
			Index += 8;
			Length = Index;
        }

		public double ReadDouble()
		{
            var result = BinaryReadWrite.ReadDouble(Data, Index);
            Index += 8;

            return result;
        }

        public void WriteBoolean(bool value)
        {
            BinaryReadWrite.WriteBoolean(Data, Index, value);
            Index++;
            Length = Index;
        }

        public bool ReadBoolean()
        {
            var result = BinaryReadWrite.ReadBoolean(Data, Index);
            Index++;

            return result;
        }

        public void WriteVector2(UnityEngine.Vector2 vector2)
        {
            WriteSingle(vector2.x);
            WriteSingle(vector2.y);
        }

        public UnityEngine.Vector2 ReadVector2()
        {
            var v = new UnityEngine.Vector2();
            v.x = ReadSingle();
            v.y = ReadSingle();

            return v;
        }

        public void WriteVector3(UnityEngine.Vector3 vector3)
        {
            WriteSingle(vector3.x);
            WriteSingle(vector3.y);
            WriteSingle(vector3.z);
        }

        public UnityEngine.Vector3 ReadVector3()
        {
            var v = new UnityEngine.Vector3();
            v.x = ReadSingle();
            v.y = ReadSingle();
            v.z = ReadSingle();

            return v;
        }

        public void WriteQuaternion(UnityEngine.Quaternion quaternion)
        {
            WriteSingle(quaternion.x);
            WriteSingle(quaternion.y);
            WriteSingle(quaternion.z);
            WriteSingle(quaternion.w);
        }

        public UnityEngine.Quaternion ReadQuaternion()
        {
            var q = new UnityEngine.Quaternion();
            q.x = ReadSingle();
            q.y = ReadSingle();
            q.z = ReadSingle();
            q.w = ReadSingle();

            return q;
        }

        public void WriteString(string value)
        {
            int byteCount = Encoding.GetByteCount(value);
            WriteIntVL(byteCount);
            Encoding.GetBytes(value, 0, value.Length, Data, Index);
			Index += byteCount;
			Length = Index;
        }

        public string ReadString()
        {
            var length = ReadIntVL();
            var chars = new char[Encoding.GetCharCount(Data, Index, length)];
			Encoding.GetChars(Data, Index, length, chars, 0);
			var result = new string(chars);
            Index += length;

			return result;
        }

        public BufferRegion WriteRegion(BufferRegion data)
        {
            WriteSize(data.Size);
            var region = new BufferRegion(this, data.Size);
            WriteBytes(data);

            return region;
        }

        public BufferRegion WriteRegion(Buffer data)
        {
            WriteSize(data.Length);
            var region = new BufferRegion(this, data.Length);
            var dataIndex = data.Index;
            data.Index = 0;
            CopyBytes(data, data.Length);
            data.Index = dataIndex;

            return region;
        }

        public BufferRegion WriteSmallRegion(BufferRegion data)
        {
            WriteSmallSize(data.Size);
            var region = new BufferRegion(this, data.Size);
            WriteBytes(data);

            return region;
        }

        public void CompresseAndWriteRegion(Buffer data, Buffer reference)
        {
            var dataSize = data.ReadInt32();
            var referenceSize = reference.ReadIntVL();

            CompressedAndWriteRegion(data.Data, data.Index, reference.Data, reference.Index, dataSize);

            data.Index += dataSize;
            reference.Index += referenceSize;
        }

        public void CompresseAndWriteRegion(Buffer data, BufferRegion reference)
        {
            var dataSize = data.ReadInt32();

            CompressedAndWriteRegion(data.Data, data.Index, reference.Buffer.Data, reference.Index, dataSize);

            data.Index += dataSize;
        }

        public void CompressedAndWriteRegion(BufferRegion data, BufferRegion reference)
        {
            CompressedAndWriteRegion(data.Buffer.Data, data.Index, reference.Buffer.Data, reference.Index, data.Size);
        }

        public void CompressedAndWriteRegion(byte[] data, int dataIndex, byte[] reference, int referenceIndex, int size)
        {
            // store start
            var dataStart = dataIndex;
            var referenceStart = referenceIndex;

            // end
            var end = dataIndex + size;

            var compressedSize = 0;

            // count necessary size
            while (dataIndex < end)
            {
                while (dataIndex < end && data[dataIndex] != reference[referenceIndex])
                {
                    compressedSize++;
                    dataIndex++;
                    referenceIndex++;
                }

                var sameCount = 0;
                while (dataIndex < end && data[dataIndex] == reference[referenceIndex])
                {
                    dataIndex++;
                    referenceIndex++;
                    sameCount++;
                }
                if (sameCount > 0)
                {
                    for (; sameCount > 255; sameCount -= 255)
                        compressedSize += 2;
                    compressedSize += 2;
                }
            }

            // write compressed size
            WriteSmallSize(compressedSize);

            // reset indices
            dataIndex = dataStart;
            referenceIndex = referenceStart;

            while (dataIndex < end)
            {
                // write value
                while (dataIndex < end && data[dataIndex] != reference[referenceIndex])
                {
                    Data[Index++] = (byte)(data[dataIndex] - reference[referenceIndex]);
                    dataIndex++;
                    referenceIndex++;
                }

                var sameCount = 0;
                while (dataIndex < end && data[dataIndex] == reference[referenceIndex])
                {
                    dataIndex++;
                    referenceIndex++;
                    sameCount++;
                }

                if (sameCount > 0)
                {
                    for (; sameCount > 255; sameCount -= 255)
                    {
                        Data[Index++] = 0;
                        Data[Index++] = 255;
                    }
                    Data[Index++] = 0;
                    Data[Index++] = (byte)sameCount;
                }
            }
            Length = Index;
        }

        public void DecompresseAndWriteRegion(Buffer data, Buffer reference)
        {
            var dataSize = data.ReadIntVL();
            var referenceSize = reference.ReadIntVL();

            DecompresseAndWriteRegion(data.Data, data.Index, dataSize, reference.Data, reference.Index, referenceSize);

            data.Index += dataSize;
            reference.Index += referenceSize;
        }

        public void DecompresseAndWriteRegion(Buffer data, BufferRegion reference)
        {
            var dataSize = data.ReadIntVL();
            DecompresseAndWriteRegion(data.Data, data.Index, dataSize, reference.Buffer.Data, reference.Index, reference.Size);
            data.Index += dataSize;
        }

        public void DecompresseAndWriteRegion(BufferRegion data, BufferRegion reference)
        {
            DecompresseAndWriteRegion(data.Buffer.Data, data.Index, data.Size, reference.Buffer.Data, reference.Index, reference.Size);
        }

        public void DecompresseAndWriteRegion(byte[] data, int dataIndex, int dataSize, byte[] reference, int referenceIndex, int referenceSize)
        {
            WriteSize(referenceSize);

            var end = dataIndex + dataSize;
            while (dataIndex < end)
            {
                if (data[dataIndex] != 0)
                {
                    Data[Index++] = (byte)(reference[referenceIndex++] + data[dataIndex]);
                }
                else
                {
                    var sameCount = data[++dataIndex];
                    for (var i = 0; i < sameCount; ++i)
                    {
                        Data[Index++] = reference[referenceIndex++];
                    }
                }
                dataIndex++;
            }
            Length = Index;
        }
    }
}
