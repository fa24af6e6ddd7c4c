/*
 * Carves ravines into one chunk. About one nearby source chunk in 50 launches a single tall,
 * narrow cut. AddRavine walks it step by step like a cave tunnel, but without branching, with
 * stiffer steering, and with a per-height width profile that roughens its walls. Each step whose
 * ellipsoid reaches the target chunk is hollowed unless water is found in or around its box. Only
 * ids 1, 3 and 31 are removed, and low blocks become 11.
 */
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Service.Singleplayer.ChunkContent.Biome;

namespace Planet.Service.Singleplayer.ChunkContent.Generator
{
    using Planet.Tools.Map;
    using System;
    using ChunkContent = Planet.Model.Map.ChunkContent;
    using MathU = UnityEngine.MathU;

    public class MapGenRavine : MapGenBase
    {
        public MapGenRavine(IBlockDataFactory blockDataFactory, IBiomeLibrary biomeLibrary)
            : base(blockDataFactory, biomeLibrary)
        {
        }

        protected void AddRavine(int seed, int chunkX, int chunkZ, ChunkContent chunk, double posX,
                                 double posY, double posZ, float width, float yaw,
                                 float pitch, int step, int maxSteps, double heightScale)
        {
            // Only the first 256 entries, one per block height, are filled and read.
            float[] widthFactors = new float[1024];
            Random random = new Random(seed);
            double blockPos1X = chunkX * 16F + 8D;
            double blockPos1Z = chunkZ * 16F + 8D;
            float yawChange = 0.0F;
            float pitchChange = 0.0F;

            if (maxSteps <= 0)
            {
                // As for caves, a non-positive maxSteps gives a length of 85..112 steps with range
                // 8.
                int range_1 = range * 16 - 16;
                maxSteps = range_1 - random.Next(range_1 / 4);
            }

            bool single_cave = false;

            // Step -1 starts at the midpoint and carves once, as for cave rooms.
            if (step == -1)
            {
                step = maxSteps / 2;
                single_cave = true;
            }

            float factor = 1.0F;

            // The factor is redrawn on about a third of heights and held otherwise, so layers come
            // in bands; each entry is factor squared, between 1 and 4.
            for (int i = 0; i < 256; i++)
            {
                if (i == 0 || random.Next(3) == 0)
                {
                    factor = 1.0F + NextFloat(random) * NextFloat(random) * 1.0F;
                }

                widthFactors[i] = factor * factor;
            }

            for (; step < maxSteps; step++)
            {
                double radius = 1.5D + MathU.Sin(step * (float)Math.PI / maxSteps) * width * 1.0F;
                double verticalRadius = radius * heightScale;
                // Both radii are jittered to 75..100% of their value on each step.
                radius *= NextFloat(random) * 0.25D + 0.75D;
                verticalRadius *= NextFloat(random) * 0.25D + 0.75D;
                float pitchCos = MathU.Cos(pitch);
                float pitchSin = MathU.Sin(pitch);
                posX += MathU.Cos(yaw) * pitchCos;
                posY += pitchSin;
                posZ += MathU.Sin(yaw) * pitchCos;
                // Pitch always decays by 0.7, and turns change at half the cave rate, so ravines
                // run straighter.
                pitch *= 0.7F;
                pitch += pitchChange * 0.05F;
                yaw += yawChange * 0.05F;
                pitchChange *= 0.8F;
                yawChange *= 0.5F;
                pitchChange += (NextFloat(random) - NextFloat(random)) * NextFloat(random) * 2.0F;
                yawChange += (NextFloat(random) - NextFloat(random)) * NextFloat(random) * 4.0F;

                // With no branching, each step not skipped goes straight to the reach check; about
                // one step in four is skipped.
                if (single_cave || random.Next(4) != 0)
                {
                    double coeff = posX - blockPos1X;
                    double coeff_2 = posZ - blockPos1Z;
                    double coeff_3 = maxSteps - step;
                    double coeff_4 = width + 2.0F + 16.0F;

                    // This is the same reach test as for caves: the walk stops once the distance
                    // left exceeds the remaining steps plus width + 18.
                    if (coeff * coeff + coeff_2 * coeff_2 - coeff_3 * coeff_3 > coeff_4 * coeff_4)
                    {
                        return;
                    }

                    if (posX >= blockPos1X - 16.0D - radius * 2.0D && posZ >= blockPos1Z - 16.0D - radius * 2.0D && posX <= blockPos1X + 16.0D + radius * 2.0D && posZ <= blockPos1Z + 16.0D + radius * 2.0D)
                    {
                        // The chunk-local box is widened by one block and clamped to the chunk and
                        // to heights 1..248.
                        float minX = MathU.Floor((float)(posX - radius)) - chunkX * 16 - 1.0F;
                        float maxX = MathU.Floor((float)(posX + radius)) - chunkX * 16 + 1.0F;
                        float minY = MathU.Floor((float)(posY - verticalRadius)) - 1.0F;
                        float maxY = MathU.Floor((float)(posY + verticalRadius)) + 1.0F;
                        float minZ = MathU.Floor((float)(posZ - radius)) - chunkZ * 16 - 1.0F;
                        float maxZ = MathU.Floor((float)(posZ + radius)) - chunkZ * 16 + 1.0F;

                        if (minX < 0.0F)
                        {
                            minX = 0.0F;
                        }

                        if (maxX > 16.0F)
                        {
                            maxX = 16.0F;
                        }

                        if (minY < 1.0F)
                        {
                            minY = 1.0F;
                        }

                        if (maxY > 248.0F)
                        {
                            maxY = 248.0F;
                        }

                        if (minZ < 0.0F)
                        {
                            minZ = 0.0F;
                        }

                        if (maxZ > 16.0F)
                        {
                            maxZ = 16.0F;
                        }

                        bool hasWater = false;

                        for (float x = minX; !hasWater && x < maxX; ++x)
                        {
                            for (float z = minZ; !hasWater && z < maxZ; ++z)
                            {
                                // Only edge columns are read over their full height, since the
                                // jump to minY limits inner columns to the top and bottom layers.
                                // Finding 8 or 9 cancels carving for this step.
                                for (float y = maxY + 1.0F; !hasWater && y >= minY - 1.0F; --y)
                                {
                                    if (y >= 0 && y < 256)
                                    {
                                        BlockData block = chunk.Blocks[(int)z + ((int)y << 4) + ((int)x << Chunk.SIZE_YZ_BITS)];

                                        if (block.Id == 8 || block.Id == 9)
                                        {
                                            hasWater = true;
                                        }

                                        if (y != minY - 1.0F && x != minX && x != maxX - 1.0F && z != minZ && z != maxZ - 1.0F)
                                        {
                                            y = (int)minY;
                                        }
                                    }
                                }
                            }
                        }

                        if (!hasWater)
                        {
                            for (float x = minX; x < maxX; ++x)
                            {
                                double dx = (x + chunkX * 16 + 0.5D - posX) / radius;

                                for (float z = minZ; z < maxZ; ++z)
                                {
                                    double dz = (z + chunkZ * 16 + 0.5D - posZ) / radius;
                                    bool foundTop = false;

                                    if (dx * dx + dz * dz < 1.0D)
                                    {
                                        for (float y = maxY; y > minY; --y)
                                        {
                                            double dy = (y - 1.0F + 0.5D - posY) / verticalRadius;

                                            // Horizontal offsets are scaled by that height's
                                            // factor, which narrows the cut in some layers, while
                                            // dy² / 6 stretches it vertically. With a factor of 4,
                                            // a point at half the radius horizontally fails,
                                            // because 0.25 × 4 = 1.
                                            if ((dx * dx + dz * dz) * widthFactors[(int)(y - 1.0F)] + dy * dy / 6.0D < 1.0D)
                                            {
                                                int xyzIndex = (int)z + ((int)y << 4) + ((int)x << Chunk.SIZE_YZ_BITS);
                                                // Here index_1 is the block below row y.
                                                int index_1 = (int)z + ((int)(y - 1.0F) << 4) + ((int)x << Chunk.SIZE_YZ_BITS);
                                                BlockData xyz_block = chunk.Blocks[xyzIndex];

                                                // Columns are walked top-down, so once 31 is met,
                                                // foundTop stays set below it.
                                                if (xyz_block.Id == 31)
                                                {
                                                    foundTop = true;
                                                }

                                                if (xyz_block.Id == 1 || xyz_block.Id == 3 || xyz_block.Id == 31)
                                                {
                                                    // Rows whose y - 1 is under 10 become 11, and the
                                                    // others become air.
                                                    if (y - 1.0F < 10.0F)
                                                    {
                                                        chunk.Blocks[xyzIndex] = BlockDataFactory.CreateBlockData(11);
                                                    }
                                                    else
                                                    {
                                                        chunk.Blocks[xyzIndex] = BlockDataFactory.CreateBlockData(0);

                                                        // An exposed block 3 beneath, after 31 was met
                                                        // higher up, becomes the biome's top block id.
                                                        if (foundTop && chunk.Blocks[index_1].Id == 3)
                                                        {
                                                            IBiomeGenBase biome = BiomeLibrary.BiomesList[chunk.Biomes[(int)x][(int)z]];
                                                            chunk.Blocks[index_1] = BlockDataFactory.CreateBlockData((byte)biome.TopBlock.Id);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            // A single-step ravine stops after carving; if water blocked that
                            // step, the walk continues.
                            if (single_cave)
                            {
                                break;
                            }
                        }
                    }
                }
            }
        }

        protected override void RecursiveGenerate(Random rand, int chunkX, int chunkZ, int originChunkX, int originChunkZ, ChunkContent chunkPrimerIn)
        {
            // Roughly one source chunk in 50 starts a ravine.
            if (rand.Next(50) == 0)
            {
                double x = chunkX * 16 + rand.Next(16);
                // The start height lies in 20..66.
                double y = rand.Next(rand.Next(40) + 8) + 20;
                double z = chunkZ * 16 + rand.Next(16);
                int count = 1;

                for (int i = 0; i < count; ++i)
                {
                    float yaw = NextFloat(rand) * (float)Math.PI * 2.0F;
                    float pitch = (NextFloat(rand) - 0.5F) * 2.0F / 8.0F;
                    // The width is double the cave range, 0 to 6, and heightScale 3 makes the cut
                    // three times as tall as it is wide.
                    float width = (NextFloat(rand) * 2.0F + NextFloat(rand)) * 2.0F;
                    AddRavine(rand.Next(), originChunkX, originChunkZ, chunkPrimerIn, x, y, z, width, yaw, pitch, 0, 0, 3.0D);
                }
            }
        }
    }
}
