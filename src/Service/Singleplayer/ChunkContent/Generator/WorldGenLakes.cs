/*
 * Carves a lake of the given block into a 16 by 16 by 8 box. The box's corner is at blockX,
 * blockZ, four blocks below the first solid block found by dropping from blockY. A grid of 2048
 * flags, indexed (x * 16 + z) * 8 + y, is marked from four to seven random ellipsoids. The shell
 * around the marked cells is then checked. Only when every shell check passes are the lower four
 * layers filled with the block and the upper four cleared to air.
 */
using System;
using Planet.Enums;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Tools.Map;

namespace Planet.Service.Singleplayer.ChunkContent.Generator
{
    public class WorldGenLakes : Decorator
	{
		private readonly byte _blockId;

		public WorldGenLakes(byte blockId)
		{
			_blockId = blockId;
		}

		public override void Decorate(BlockData[] blocks, short[][] heights, byte[][] biomes, Random random, int blockX, int blockY, int blockZ, IBlockDataFactory blockDataFactory)
		{

			// Get the first solid block down from coords
			while (blocks[blockZ + (blockY << 4) + (blockX << Chunk.SIZE_YZ_BITS)].IsEmpty && blockY > 5)
			{
				blockY--;
			}

			// The loop stops at 5 at the lowest, so this only rejects a start at or below 4.
			if (blockY <= 4)
			{
				return;
			}

			blockY -= 4;

			var aboolean = new bool[2048];
			int c1 = random.Next(4) + 4;

			for (int i = 0; i < c1; ++i)
			{
				// Width and length run 3 to 9 and height 2 to 6. The centre is placed so each
				// ellipsoid fits in the box; for example, h = 4 forces mY = 4.
				float w = (float) (random.NextDouble() * 6.0D + 3.0D);
				float h = (float) (random.NextDouble() * 4.0D + 2.0D);
				float l = (float) (random.NextDouble() * 6.0D + 3.0D);
				float mX = (float) (random.NextDouble() * (16.0F - w - 2.0F) + 1.0D + w / 2.0D);
				float mY = (float) (random.NextDouble() * (8.0F - h - 4.0F) + 2.0D + h / 2.0D);
				float mZ = (float) (random.NextDouble() * (16.0F - l - 2.0F) + 1.0D + l / 2.0D);

				// Marks the cells strictly inside the ellipsoid, over x and z from 1 to 14 and y
				// from 1 to 6.
				for (int j2 = 1; j2 < 15; ++j2)
				{
					for (int j = 1; j < 15; ++j)
					{
						for (int k = 1; k < 7; ++k)
						{
							float d4 = (j2 - mX) / (w / 2.0F);
							float d5 = (k - mY) / (h / 2.0F);
							float d6 = (j - mZ) / (l / 2.0F);
							float d7 = d4 * d4 + d5 * d5 + d6 * d6;

							if (d7 < 1.0D)
							{
								aboolean[(j2 * 16 + j) * 8 + k] = true;
							}
						}
					}
				}
			}

			for (int k2 = 0; k2 < 16; ++k2)
			{
				for (int l2 = 0; l2 < 16; ++l2)
				{
					for (int i3 = 0; i3 < 8; ++i3)
					{
						// A shell cell is unmarked but shares a face with a marked cell.
						bool flag = !aboolean[(k2 * 16 + l2) * 8 + i3] && ((k2 < 15 && aboolean[((k2 + 1) * 16 + l2) * 8 + i3]) || (k2 > 0 && aboolean[((k2 - 1) * 16 + l2) * 8 + i3]) || (l2 < 15 && aboolean[(k2 * 16 + l2 + 1) * 8 + i3]) || (l2 > 0 && aboolean[(k2 * 16 + (l2 - 1)) * 8 + i3]) || (i3 < 7 && aboolean[(k2 * 16 + l2) * 8 + i3 + 1]) || (i3 > 0 && aboolean[(k2 * 16 + l2) * 8 + (i3 - 1)]));

						if (flag)
						{
							BlockData blockData4 = blocks[blockZ + l2 + ((blockY + i3) << 4) + ((blockX + k2) << Chunk.SIZE_YZ_BITS)];

							// Returns on fluid beside the upper, air half, or on a lower shell
							// cell that is neither an obstacle nor the lake block. Both checks
							// happen before any block is written.
							if (i3 >= 4 && blockData4.IsFluid)
							{
								return;
							}

							if (i3 < 4 && !blockData4.IsObstacle && blockData4.Id != _blockId)
							{
								return;
							}

						}
					}
				}
			}

			for (int l3 = 0; l3 < 15; ++l3)
			{
				for (int j4 = 0; j4 < 15; ++j4)
				{
					for (int k4 = 0; k4 < 8; ++k4)
					{
						if (aboolean[(l3 * 16 + j4) * 8 + k4])
						{
							// Layers 0 to 3 get the lake block, and layers 4 to 7 become air.
							blocks[blockZ + j4 + ((blockY + k4) << 4) + ((blockX + l3) << Chunk.SIZE_YZ_BITS)] = k4 >= 4 ? blockDataFactory.CreateBlockData(BlockFactory.AirId) : blockDataFactory.CreateBlockData(_blockId);
						}
					}
				}
			}
		}

		public override DecoratorType Type
		{
			get { return DecoratorType.Lakes; }
		}
	}
}
