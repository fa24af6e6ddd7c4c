/*
 * Carves caves into one chunk. For each nearby source chunk, RecursiveGenerate picks zero or more
 * start points and launches tunnels and rooms from them. AddTunnel walks each tunnel one step at a
 * time, steering by a damped random yaw and pitch, and hollows an ellipsoid around each step that
 * falls inside the target chunk. A tunnel may split once into two thinner branches. A step is not
 * carved when water lies in or around its box, and low blocks are filled with 11 rather than air.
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

    public class MapGenCaves : MapGenBase
    {
        public MapGenCaves(IBlockDataFactory blockDataFactory, IBiomeLibrary biomeLibrary)
            : base(blockDataFactory, biomeLibrary)
        {
        }

        /// <summary>
        /// Decides whether a tunnel may hollow a block: ids 12 and 13 are judged together with the
        /// block above them, the others by their id alone.
        /// </summary>
        protected bool CanReplaceBlock(BlockData block, BlockData blockAbove)
        { 
            return block.Id == 1 || block.Id == 3 || block.Id == 2 || block.Id == 172 || block.Id == 159 || 
                   block.Id == 24 || block.Id == 179 || block.Id == 110 || block.Id == 78 || ((block.Id == 12 || block.Id == 13) && (blockAbove.Id != 8 || !(blockAbove.Id == 9)));
        }

        protected void AddTunnel(int seed, int chunkX, int chunkZ, ChunkContent chunk, double posX, double posY,
                                 double posZ, float width, float yaw, float pitch, int step,
                                 int maxSteps, double heightScale)
        {
            // Centre of the target chunk in block coordinates, used to stop tunnels that can no
            // longer reach it.
            double blockPos1X = chunkX * 16F + 8D;
            double blockPos1Z = chunkZ * 16F + 8D;
            float yawChange = 0F;
            float pitchChange = 0F;
            Random random = new Random(seed);

            // A non-positive maxSteps means a length is drawn: with range 8, range_1 is 112 and
            // the length falls in 85..112.
            if (maxSteps <= 0)
            {
                int range_1 = range * 16 - 16;
                maxSteps = range_1 - random.Next(range_1 / 4);
            }

            bool single_cave = false;

            // Step -1 marks a room, which starts at the midpoint where the radius peaks and carves
            // a single blob.
            if (step == -1)
            {
                step = maxSteps / 2;
                single_cave = true;
            }

            // The split point lies between a quarter and three quarters of the length, for example
            // 28..83 for 112 steps.
            int branchStep = random.Next(maxSteps / 2) + maxSteps / 4;
            // One tunnel in six keeps its pitch longer (a 0.92 decay against 0.7), so it climbs or
            // drops further.
            bool large_cave = random.Next(6) == 0;

            for (; step < maxSteps; step++)
            {
                // The radius follows a sine over the length, from 1.5 at the ends to 1.5 + width
                // in the middle; width 2 gives 3.5.
                double radius = 1.5D + MathU.Sin(step * (float)Math.PI / maxSteps) * width * 1.0F;
                double verticalRadius = radius * heightScale;
                float pitchCos = MathU.Cos(pitch);
                float pitchSin = MathU.Sin(pitch);
                // Each step moves one block along the current heading.
                posX += MathU.Cos(yaw) * pitchCos;
                posY += pitchSin;
                posZ += MathU.Sin(yaw) * pitchCos;

                if (large_cave)
                {
                    pitch *= 0.92F;
                }
                else
                {
                    pitch *= 0.7F;
                }

                // Turning rates decay each step and receive fresh random nudges, which gives
                // smooth meandering instead of sharp turns.
                pitch += pitchChange * 0.1F;
                yaw += yawChange * 0.1F;
                pitchChange *= 0.9F;
                yawChange *= 0.75F;
                pitchChange += (NextFloat(random) - NextFloat(random)) * NextFloat(random) * 2.0F;
                yawChange += (NextFloat(random) - NextFloat(random)) * NextFloat(random) * 4.0F;

                // At the split point a wide tunnel ends, and two branches 0.5 to 1 wide continue
                // from here at right angles left and right with a third of the pitch. They share
                // maxSteps, so they finish where this tunnel would have.
                if (!single_cave && step == branchStep && width > 1.0F && maxSteps > 0)
                {
                    AddTunnel(random.Next(), chunkX, chunkZ, chunk, posX, posY, posZ, NextFloat(random) * 0.5F + 0.5F, yaw - ((float)Math.PI * 0.5F), pitch / 3.0F, step, maxSteps, 1.0D);
                    AddTunnel(random.Next(), chunkX, chunkZ, chunk, posX, posY, posZ, NextFloat(random) * 0.5F + 0.5F, yaw + ((float)Math.PI * 0.5F), pitch / 3.0F, step, maxSteps, 1.0D);
                    return;
                }

                // Outside rooms, about one step in four is skipped and not carved.
                if (single_cave || random.Next(4) != 0)
                {
                    double coeff = posX - blockPos1X;
                    double coeff_2 = posZ - blockPos1Z;
                    double coeff_3 = maxSteps - step;
                    double coeff_4 = width + 2.0F + 16.0F;

                    // The tunnel stops once its horizontal distance from the chunk centre exceeds
                    // what the remaining steps could cover plus width + 18. For example, distance
                    // 150 with 100 steps left and width 2 gives 22500 - 10000 = 12500 > 400, so it
                    // ends.
                    if (coeff * coeff + coeff_2 * coeff_2 - coeff_3 * coeff_3 > coeff_4 * coeff_4)
                    {
                        return;
                    }

                    // Only steps within 16 + 2 × radius of the chunk centre can touch the chunk;
                    // other steps are walked but not carved.
                    if (posX >= blockPos1X - 16.0D - radius * 2.0D && posZ >= blockPos1Z - 16.0D - radius * 2.0D && posX <= blockPos1X + 16.0D + radius * 2.0D && posZ <= blockPos1Z + 16.0D + radius * 2.0D)
                    {
                        // The bounds become chunk-local and are widened by one block, then clamped
                        // to the chunk and to heights 1..248.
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

                        // Edge columns are scanned over the full height plus one block above and
                        // below. For inner columns, the jump to minY means only the top and bottom
                        // layers are read.
                        for (float x = minX; !hasWater && x < maxX; ++x)
                        {
                            for (float z = minZ; !hasWater && z < maxZ; ++z)
                            {
                                for (float y = maxY + 1.0F; !hasWater && y >= minY - 1.0F; --y)
                                {
                                    if (y >= 0 && y < 256)
                                    {
                                        BlockData block = chunk.Blocks[(int)z + ((int)y << 4) + ((int)x << Chunk.SIZE_YZ_BITS)];

                                        // Ids 8 and 9 count as water, and finding either cancels
                                        // carving for this step.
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
                                // dx, dz and dy are block-centre offsets divided by the radii, so
                                // the test below is a unit-ellipsoid check.
                                double dx = (x + chunkX * 16 + 0.5D - posX) / radius;

                                for (float z = minZ; z < maxZ; ++z)
                                {
                                    double dz = (z + chunkZ * 16 + 0.5D - posZ) / radius;
                                    bool foundTop = false;

                                    if (dx * dx + dz * dz < 1.0D)
                                    {
                                        for (float y = maxY; y > minY; --y)
                                        {
                                            // The height offset is measured at y - 1 + 0.5, while
                                            // the block written is row y.
                                            double dy = (y - 1.0F + 0.5D - posY) / verticalRadius;

                                            // Requiring dy > -0.7 cuts off the lower part of the
                                            // ellipsoid, which gives the tunnel a flatter floor.
                                            if (dy > -0.7D && dx * dx + dy * dy + dz * dz < 1.0D)
                                            {
                                                int xyzIndex = (int)z + ((int)y << 4) + ((int)x << Chunk.SIZE_YZ_BITS);
                                                int index_1 = (int)z + ((int)(y + 1.0F) << 4) + ((int)x << Chunk.SIZE_YZ_BITS);
                                                int index_2 = (int)z + ((int)(y - 1.0F) << 4) + ((int)x << Chunk.SIZE_YZ_BITS);
                                                BlockData xyz_block = chunk.Blocks[xyzIndex];
                                                BlockData xyz_block_2 = chunk.Blocks[index_1];

                                                // Columns are walked top-down, so once 31 or 110 is
                                                // met, foundTop stays set for every lower row of
                                                // that column.
                                                if (xyz_block.Id == 31 || xyz_block.Id == 110)
                                                {
                                                    foundTop = true;
                                                }

                                                if (CanReplaceBlock(xyz_block, xyz_block_2))
                                                {
                                                    // Rows whose y - 1 is under 10 are filled with 11
                                                    // instead of air.
                                                    if (y - 1.0F < 10.0F)
                                                    {
                                                        chunk.Blocks[xyzIndex] = BlockDataFactory.CreateBlockData(11);
                                                    }
                                                    else
                                                    {
                                                        chunk.Blocks[xyzIndex] = BlockDataFactory.CreateBlockData(0);
                                                        // A block of id 12 left hanging above the hole
                                                        // becomes 179 when its metadata is 1, and 24
                                                        // otherwise.
                                                        if (xyz_block_2.Id == 12)
                                                        {
                                                            chunk.Blocks[index_1] = BlockDataFactory.CreateBlockData(xyz_block_2.Metadata == 1 ? (byte)179 : (byte)24);
                                                        }
                                                        // With foundTop set, an exposed block 3 below
                                                        // becomes the column's biome top block.
                                                        if (foundTop && chunk.Blocks[index_2].Id == 3)
                                                        {
                                                            IBiomeGenBase biome = BiomeLibrary.BiomesList[chunk.Biomes[(int)x][(int)z]];
                                                            chunk.Blocks[index_2] = BlockDataFactory.CreateBlockData((byte)biome.TopBlock.Id, (byte)biome.TopBlock.Metadata, 17);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            // A room stops after its one carved step; if water blocked that step,
                            // the walk carries on to later steps.
                            if (single_cave)
                            {
                                break;
                            }
                        }
                    }
                }
            }
        }

        protected void AddRoom(Random rand, int seed, int chunkX, int chunkZ, ChunkContent chunk, double posX, double posY, double posZ)
        {
            // Rooms are 1 to 7 wide and squashed to half height, and -1 for step and maxSteps
            // selects the room path.
            this.AddTunnel(seed, chunkX, chunkZ, chunk, posX, posY, posZ, 1.0F + NextFloat(rand) * 6.0F, 0.0F, 0.0F, -1, -1, 0.5D);
        }

        protected override void RecursiveGenerate(Random rand, int chunkX, int chunkZ, int originChunkX, int originChunkZ, ChunkContent chunkPrimerIn)
        {
            // The nested draws skew the count toward small values within 0..14, and six chunks in
            // seven get none at all.
            int caveCount = rand.Next(rand.Next(rand.Next(15) + 1) + 1);

            if (rand.Next(7) != 0)
            {
                caveCount = 0;
            }

            for (int i = 0; i < caveCount; ++i)
            {
                double x = chunkX * 16 + rand.Next(16);
                // The start height is also skewed low, within 0..126.
                double y = rand.Next(rand.Next(120) + 8);
                double z = chunkZ * 16 + rand.Next(16);
                int tunnelCount = 1;

                if (rand.Next(4) == 0)
                {
                    // The room's seed from rand.Next() is drawn before AddRoom's own width draw,
                    // so this call order fixes the result for a given seed.
                    AddRoom(rand, rand.Next(), originChunkX, originChunkZ, chunkPrimerIn, x, y, z);
                    // A room adds 0 to 3 extra tunnels from the same point.
                    tunnelCount += rand.Next(4);
                }

                for (int j = 0; j < tunnelCount; ++j)
                {
                    float yaw = NextFloat(rand) * (float)Math.PI * 2.0F;
                    // Pitch starts within ±0.125 radians, so tunnels begin nearly level.
                    float pitch = (NextFloat(rand) - 0.5F) * 2.0F / 8.0F;
                    float width = NextFloat(rand) * 2.0F + NextFloat(rand);

                    // One tunnel in ten is widened by a factor between 1 and 4.
                    if (rand.Next(10) == 0)
                    {
                        width *= NextFloat(rand) * NextFloat(rand) * 3.0F + 1.0F;
                    }

                    // Start points come from the source chunk, but carving always targets the
                    // origin chunk passed in.
                    AddTunnel(rand.Next(), originChunkX, originChunkZ, chunkPrimerIn, x, y, z, width, yaw, pitch, 0, 0, 1.0D);
                }
            }
        }
    }
}
