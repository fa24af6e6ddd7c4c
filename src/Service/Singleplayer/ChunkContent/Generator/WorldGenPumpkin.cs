/*
 * Scatters pumpkins with 64 tries at random spots in a 16 by 16 area from blockX and blockZ, 1 to
 * 7 blocks above blockY. Each try places a pumpkin on an empty block that rests on grass.
 */
using System;
using Planet.Enums;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Tools.Map;

namespace Planet.Service.Singleplayer.ChunkContent.Generator
{
	public class WorldGenPumpkin : Decorator
	{
		public WorldGenPumpkin()
		{
		}

		public override void Decorate(BlockData[] blocks, short[][] heights, byte[][] biomes, Random random, int blockX, int blockY, int blockZ, IBlockDataFactory blockDataFactory)
		{
			if (blockY < 2)
			{
				return;
			}

			for (int i = 0; i < 64; ++i)
			{
				int x = blockX + random.Next(16);
				int y = blockY + random.Next(7) + 1;
				int z = blockZ + random.Next(16);
				BlockData blockData4 = blocks[z + (y << 4) + (x << Chunk.SIZE_YZ_BITS)];
				BlockData blockData5 = blocks[z + ((y - 1) << 4) + (x << Chunk.SIZE_YZ_BITS)];

				if (blockData4.IsEmpty && blockData5.Id == BlockFactory.DirtWithGrassId)
				{
					blocks[z + (y << 4) + (x << Chunk.SIZE_YZ_BITS)] = blockDataFactory.CreateBlockData(BlockFactory.PumpkinId, 0);
				}
			}
		}

		public override DecoratorType Type
		{
			get { return DecoratorType.Pumpkin; }
		}
	}
}
