/*
 * Tests three containers from the Quantum namespace. An id-keyed list must grow past its starting
 * capacity and keep its item and id arrays the same length. A byte buffer must read its writes
 * back in the same order with the same values. Compressing data against a near-identical reference
 * array must make it small and must restore the exact bytes. Each test builds its own objects, so
 * no state is shared between them.
 */
using Quantum;
using UnityEngine;
using Xunit;
using Assert = Xunit.Assert;

namespace Tests.Lib
{
    public class ContainerTests
    {
        [Fact]
        public void IDListAddsPastItsCapacityAndFindsById()
        {
            // Capacity 2 with five adds (ids 10 to 14) forces at least one growth, and the next
            // check needs the id array to grow along with the item array.
            var list = new IDList<string>(2);
            for (int i = 0; i < 5; i++) list.Add("item" + i, 10 + i);
            Assert.Equal(5, list.Count);
            Assert.Equal(list.Items.Length, list.IndexToID.Length);
            Assert.Equal("item3", list.GetByID(13));
            // The test expects id 10's slot at index 0 to be filled by the last item (item4, id
            // 14). Shifting the rest down would have put item1 there instead.
            list.RemoveAtID(10);
            Assert.False(list.HasID(10));
            Assert.Equal("item4", list[0]);
            Assert.Equal(14, list.IDOf("item4"));
            Assert.False(list.TryGetByID(10, out _));
        }

        [Fact]
        public void BufferWritesAndReadsBack()
        {
            var buffer = new Buffer(256);
            buffer.WriteInt32(-7);
            // 300 and -2 check the variable-length form for a multi-byte value and for a negative
            // value.
            buffer.WriteIntVL(300);
            buffer.WriteIntVL(-2);
            buffer.WriteSingle(1.5f);
            buffer.WriteBoolean(true);
            buffer.WriteUInt64(ulong.MaxValue);
            // The string includes a non-ASCII letter.
            buffer.WriteString("grün");
            buffer.WriteVector2(new Vector2(3, 4));
            var length = buffer.Length;

            // Reads start from Index, so they must come in the same order as the writes.
            buffer.Index = 0;
            Assert.Equal(-7, buffer.ReadInt32());
            Assert.Equal(300, buffer.ReadIntVL());
            Assert.Equal(-2, buffer.ReadIntVL());
            Assert.Equal(1.5f, buffer.ReadSingle());
            Assert.True(buffer.ReadBoolean());
            Assert.Equal(ulong.MaxValue, buffer.ReadUInt64());
            Assert.Equal("grün", buffer.ReadString());
            Assert.Equal(new Vector2(3, 4), buffer.ReadVector2());
            // Index must end at the written length, so each read took exactly as many bytes as its
            // write.
            Assert.Equal(length, buffer.Index);
            Assert.True(buffer.Clone().Equal(buffer));
        }

        [Fact]
        public void CompressedRegionDecompressesToTheData()
        {
            var reference = new byte[600];
            var data = new byte[600];
            for (int i = 0; i < 600; i++) reference[i] = data[i] = (byte)(i * 7);
            // Only three bytes differ from the reference: the first, the sixth and the last. So
            // 600 bytes must compress to fewer than 20.
            data[0] = 1;
            data[5] = 200;
            data[599] = 9;

            var compressed = new Buffer(1024);
            compressed.CompressedAndWriteRegion(data, 0, reference, 0, data.Length);
            Assert.True(compressed.Length < 20);

            var output = new Buffer(1024);
            compressed.Index = 0;
            output.DecompresseAndWriteRegion(compressed, new BufferRegion(new Buffer(reference), reference.Length));
            output.Index = 0;
            // The output is expected to hold a size followed by that many bytes, equal to the
            // changed data.
            var region = output.ReadSize();
            Assert.Equal(data.Length, region.Size);
            Assert.Equal(data, output.ReadBytes(region.Size));
        }
    }
}
