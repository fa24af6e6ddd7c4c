/*
 * Grows a spike of block 79 on a chunk column. The spot must lie inside a 4-block margin and sit
 * above a block of id 80 or 78. Stacked discs that shrink with height are then written upward, and
 * the wider layers are mirrored downward. Writes go straight into the chunk's flat block array, so
 * the margin is what keeps every offset inside the chunk.
 */
using Planet.Model.Map;
using Planet.Model.Map.Block;

namespace Planet.Service.Singleplayer.ChunkContent.Generator
{
    using Enums;
    using System;
    using MathU = UnityEngine.MathU;

    public class IceSpikeDecorator : Decorator
    {
        private const int Border = 4;

        public IceSpikeDecorator()
        {

        }

        public override DecoratorType Type
        {
            get { return DecoratorType.IceSpikes; }
        }

        public override void Decorate(BlockData[] blocks, short[][] heights, byte[][] biomes,
                            Random random, int blockX, int blockY, int blockZ, IBlockDataFactory blockDataFactory)
        {
            // The 4-block margin leaves room for the widest disc, radius 3, so blockX ± 3 and
            // blockZ ± 3 stay within 1..14.
            if (blockY >= 216 || blockX < Border || blockZ < Border || blockX >= 16 - Border || blockZ >= 16 - Border || blockY < Border / 2)
                return;

            BlockData uppBlock = blocks[blockZ + ((blockY - 1) << 4) + (blockX << Chunk.SIZE_YZ_BITS)];

            if (uppBlock.Id != 80 && uppBlock.Id != 78)
                return;

            int spikeHeight = random.Next(Border) + 7;
            // spikeHeight / Border is integer division: 7 gives 1 and 8 to 10 give 2, so xzCoeff,
            // the base radius, is 1, 2 or 3.
            float xzCoeff = spikeHeight / Border + random.Next(2);

            // Only wider spikes can be lifted, one in 60 of them, and the lift puts the base 10 to
            // 39 blocks above the ground block.
            if (xzCoeff > 1 && random.Next(60) == 0)
                blockY += 10 + random.Next(30);

            for (int hCoeff = 0; hCoeff < spikeHeight; hCoeff++)
            {
                // The radius falls linearly with height; for spikeHeight 8 and xzCoeff 2, layer 0
                // gets radius 2 and layer 4 gets radius 1.
                float thisSize = (1.0F - (float)hCoeff / (float)spikeHeight);
                float floatSize = (thisSize * xzCoeff);

                int size = (int)(MathU.CeilToInt(floatSize));

                for (int x = -size; x <= size; x++)
                {
                    float doubleX = MathU.Abs(x) - 0.25F;
                    for (int z = -size; z <= size; z++)
                    {
                        float doubleZ = MathU.Abs(z) - 0.25F;

                        // Shifting the offsets by 0.25 makes the disc slightly fuller than a
                        // strict circle, and the centre column is always kept.
                        if (((x == 0) && (z == 0)) || (doubleX * doubleX + doubleZ * doubleZ) <= (floatSize * floatSize))
                        {

                            // Cells on the square's outer ring are dropped about one time in four,
                            // which roughens the edge.
                            if ((x == -size || x == size || z == -size || z == size) && random.NextDouble() > 0.75)
                                continue;

                            uppBlock = blocks[blockZ + z + ((blockY + hCoeff) << 4) + ((blockX + x) << Chunk.SIZE_YZ_BITS)];
                            // Only air and ids 3, 78, 79 and 80 are overwritten, so other blocks
                            // in the spike's path survive.
                            if (uppBlock.Id == 0 || uppBlock.Id == 3 || uppBlock.Id == 80 || uppBlock.Id == 79 || uppBlock.Id == 78)
                                blocks[blockZ + z + ((blockY + hCoeff) << 4) + ((blockX + x) << Chunk.SIZE_YZ_BITS)] = blockDataFactory.CreateBlockData(79);
                            // Below the base, layers with a radius above 1 are mirrored downward
                            // by the same height.
                            if (hCoeff != 0 && size > 1)
                            {
                                uppBlock = blocks[blockZ + z + ((blockY - hCoeff) << 4) + ((blockX + x) << Chunk.SIZE_YZ_BITS)];
                                if (uppBlock.Id == 0 || uppBlock.Id == 3 || uppBlock.Id == 80 || uppBlock.Id == 79 || uppBlock.Id == 78)
                                    blocks[blockZ + z + ((blockY - hCoeff) << 4) + ((blockX + x) << Chunk.SIZE_YZ_BITS)] = blockDataFactory.CreateBlockData(79);
                            }       
                        }
                    }
                }
            }
        }
    }
}
