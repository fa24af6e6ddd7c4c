/*
 * Extends BiomeGenExtremeHills with a tree-only list of two entries and surface blocks that change
 * on every read.
 */
using Planet.Enums;
using Planet.Model.Map.Block;
using Planet.Model.Singleplayer;
using System.Collections.Generic;
using Planet.Service.Singleplayer.ChunkContent.Generator;

namespace Planet.Service.Singleplayer.ChunkContent.Biome {
	public class BiomeGenExtremeHillsM : BiomeGenExtremeHills {
		public BiomeGenExtremeHillsM(IBlockDataFactory blockDataFactory, IBlockSet blockSet,
			IDecoratorFactory decoratorFactory, byte id, float baseHeight, float heightVariation)
			: base(blockDataFactory, blockSet, decoratorFactory, id, baseHeight, heightVariation) {
			BiomeDecorator.Decorations = new List<DecoratorsPerChunk> {
				new DecoratorsPerChunk(1, decoratorFactory.CreateDecorator(DecoratorType.HighTree)),
				new DecoratorsPerChunk(3, decoratorFactory.CreateDecorator(DecoratorType.StandardTree))
			};
		}

		/// <summary>
		/// Each read draws from Rand: one in three reads gives id 13, the rest DirtWithGrassId
		/// (DirtId for FillerBlock). Values stored by the base constructors are never read.
		/// GenerateBiomeTerrain reads both getters once per column and again for each surface in
		/// 59..64.
		/// </summary>
		public override ItemKey TopBlock {
			get { return Rand.Next(3) == 0 ? new ItemKey(13) : new ItemKey(BlockFactory.DirtWithGrassId); }
		}

		public override ItemKey FillerBlock {
			get { return Rand.Next(3) == 0 ? new ItemKey(13) : new ItemKey(BlockFactory.DirtId);}
		}
	}
}
