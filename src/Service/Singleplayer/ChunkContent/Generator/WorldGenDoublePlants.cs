/*
 * Places a two-block plant chosen by the biome on an empty pair of blocks resting on grass, dirt
 * or farmland, at a height jittered from blockY.
 */
using System;
using Planet.Enums;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Tools.Map;

namespace Planet.Service.Singleplayer.ChunkContent.Generator
{
	public class WorldGenDoublePlants : Decorator
	{
		public WorldGenDoublePlants()
		{
		}

		public override void Decorate(BlockData[] blocks, short[][] heights, byte[][] biomes, Random random, int blockX, int blockY, int blockZ, IBlockDataFactory blockDataFactory)
		{
			int x = blockX;
			// Jitters y by -3 to +3.
			int y = blockY + random.Next(4) - random.Next(4);
			int z = blockZ;

			// With y from 2 to 253, y - 1 stays at least 1 and y + 1 at most 254 for the reads
			// below.
			if (y < 2 || y >= 254)
			{
				return;
			}

			var biome = BiomeLibrary.BiomesList[biomes[x][z]];
			BlockData blockData = blocks[z + (y << 4) + (x << Chunk.SIZE_YZ_BITS)];
			BlockData blockData2 = blocks[z + ((y + 1) << 4) + (x << Chunk.SIZE_YZ_BITS)];
			BlockData blockData3 = blocks[z + ((y - 1) << 4) + (x << Chunk.SIZE_YZ_BITS)];

			if (blockData.IsEmpty && blockData2.IsEmpty && (blockData3.Id == BlockFactory.DirtWithGrassId || blockData3.Id == BlockFactory.DirtId || blockData3.Id == BlockFactory.FarmlandId))
			{
				var grassId = biome.PickRandomDoubleGrass(random, new Vector3i(x, y, z));

				blocks[z + (y << 4) + (x << Chunk.SIZE_YZ_BITS)] = blockDataFactory.CreateBlockData(grassId.First, grassId.Second);
				// Both halves share the plant id; the upper half has bit value 8 set in its
				// metadata to mark it apart from the lower half.
				blocks[z + ((y + 1) << 4) + (x << Chunk.SIZE_YZ_BITS)] = blockDataFactory.CreateBlockData(grassId.First, (byte) (grassId.Second | 8));
			}
		}

		public override DecoratorType Type
		{
			get { return DecoratorType.DoublePlants; }
		}
	}
}
