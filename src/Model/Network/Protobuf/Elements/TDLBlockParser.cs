/*
 * Static helpers pack and unpack two integers used by block messages. block_tdl holds the type in
 * its low 16 bits, the data from bit 16 and the light from bit 24. block_index holds a position
 * inside a chunk, laid out with Chunk size constants.
 */
using Planet.Tools.Map;
using protocol;
using Chunk = Planet.Model.Map.Chunk;

namespace Planet.Model.Network.Protobuf.Elements
{
    internal class TDLBlockParser
    {
        private const int BlockLightOffset = 24;
        private const int BlockDataOffset = 16;

        public TDLBlockParser()
        {
        }

        public static byte ExtractType(int blockTdl)
        {
            return (byte) (blockTdl & 0xFFFF);
        }

        public static byte ExtractLight(int blockTdl)
        {
            return (byte) ((blockTdl >> BlockLightOffset) & 0xFF);
        }

        public static byte ExtractData(int blockTdl)
        {
            return (byte) ((blockTdl >> BlockDataOffset) & 0xFF);
        }

        public static Vector3i ExtractPosition(int blockId)
        {
            var x = blockId / (BlockDataOffset * Chunk.SIZE_Y);
            var y = (blockId % (BlockDataOffset * Chunk.SIZE_Y)) % Chunk.SIZE_Y;
            var z = (blockId % (BlockDataOffset * Chunk.SIZE_Y)) / Chunk.SIZE_Y;
            return new Vector3i(x, y, z);
        }

        /// <summary>
        /// Example: PackTDL(5, 3) gives 5 | (3 &lt;&lt; 16) = 0x30005, from which ExtractType
        /// returns 5 and ExtractData returns 3. A light of 128 or more sets the sign bit, and
        /// ExtractLight still recovers it through the &amp; 0xFF after the shift.
        /// </summary>
        public static int PackTDL(byte blockType, byte blockData, byte blockLight = 0)
        {
            return ((blockType & 0xFFFF) | (blockData << BlockDataOffset) | (blockLight << BlockLightOffset));
        }

        /// <summary>
        /// Y sits in the lowest bits, Z is shifted by SIZE_Y_BITS and X by SIZE_YZ_BITS. Each
        /// coordinate must fit its bit range, or the parts overlap.
        /// </summary>
        public static int PackPos(Vector3i localBlockPosition)
        {
            return localBlockPosition.Y + (localBlockPosition.Z << Chunk.SIZE_Y_BITS) + (localBlockPosition.X << Chunk.SIZE_YZ_BITS);
        }
    }
}
