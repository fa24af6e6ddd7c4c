/*
 * Varies a savanna's surface from column to column: before the inherited terrain pass runs, it
 * picks TopBlock and FillerBlock from the column's noise value.
 */
using System;
using Planet.Enums;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Model.Singleplayer;
using Planet.Service.Singleplayer.ChunkContent.Generator;

namespace Planet.Service.Singleplayer.ChunkContent.Biome
{
	public class BiomeGenSavannaMutated : BiomeGenSavanna
	{
		public BiomeGenSavannaMutated(IBlockDataFactory blockDataFactory, IBlockSet blockSet, IDecoratorFactory decoratorFactory, byte id, float baseHeight, float heightVariation) : base(blockDataFactory, blockSet, decoratorFactory, id, baseHeight, heightVariation)
		{
			Temperature = 1.1f;
		}

		public override void GenTerrainBlocks(Random random, IChunkContent chunkContent, int x, int z, float noiseValue)
		{
			// These are instance fields shared by all columns, so they are reset on every call.
			// noiseValue 2 gives stone for both, 0 gives dirt with metadata 1 over dirt, and -1
			// keeps grass over dirt.
			TopBlock = new ItemKey(BlockFactory.DirtWithGrassId, 0);
			FillerBlock = new ItemKey(BlockFactory.DirtId, 0);

			if (noiseValue > 1.75f)
			{
				TopBlock = new ItemKey(BlockFactory.StoneId, 0);
				FillerBlock = new ItemKey(BlockFactory.StoneId, 0);
			}
			else if (noiseValue > -0.5f)
			{
				TopBlock = new ItemKey(BlockFactory.DirtId, 1);
			}

			base.GenTerrainBlocks(random, chunkContent, x, z, noiseValue);
		}
	}
}
