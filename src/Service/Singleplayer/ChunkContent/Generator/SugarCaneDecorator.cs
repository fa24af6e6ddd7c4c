/*
 * Grows sugar cane on a grass, dirt or sand block that has still or flowing water beside it,
 * placing one to three cane blocks straight above it.
 */
using System;
using Planet.Enums;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Tools.Map;

namespace Planet.Service.Singleplayer.ChunkContent.Generator
{
	public class SugarCaneDecorator : Decorator
	{
		public override DecoratorType Type
		{
			get { return DecoratorType.SugarCane; }
		}

		public override void Decorate(BlockData[] blocks, short[][] heights, byte[][] biomes, Random random, int blockX, int blockY, int blockZ, IBlockDataFactory blockDataFactory)
		{
			if (blockY < 2)
			{
				return;
			}
			BlockData blockData = blocks[blockZ + (blockY << 4) + (blockX << Chunk.SIZE_YZ_BITS)];
			if (blockData.Id == BlockFactory.DirtWithGrassId || blockData.Id == BlockFactory.DirtId || blockData.Id == BlockFactory.SandId)
			{
				// Tries every entry of Vector3i.Directions except the last two, using only their X
				// and Z. Neighbours outside the z range or the array are skipped.
				for (int i = 0; i < Vector3i.Directions.Length - 2; i++)
				{
					Vector3i vector3i = Vector3i.Directions[i];
					int neighbourZ = blockZ + vector3i.Z;
					int neighbourIndex = neighbourZ + (blockY << 4) + ((blockX + vector3i.X) << Chunk.SIZE_YZ_BITS);
					if (neighbourZ < 0 || neighbourZ >= (1 << 4) || neighbourIndex < 0 || neighbourIndex >= blocks.Length)
					{
						continue;
					}
					blockData = blocks[neighbourIndex];

					if (blockData.Id == BlockFactory.StillWaterId || blockData.Id == BlockFactory.WaterId)
					{
						// The inner bound is 1 to 3, so growHeight is 2 to 4 and the loop places
						// growHeight - 1 blocks.
						int growHeight = 2 + random.Next(random.Next(3) + 1);

						for (int j = 1; j < growHeight; ++j)
						{
							blocks[blockZ + ((blockY + j) << 4) + (blockX << Chunk.SIZE_YZ_BITS)] = blockDataFactory.CreateBlockData(BlockFactory.SugarCaneBlockId, 0);
						}

						// Stops after the first neighbour that holds water.
						return;
					}
				}
			}
		}
	}
}
