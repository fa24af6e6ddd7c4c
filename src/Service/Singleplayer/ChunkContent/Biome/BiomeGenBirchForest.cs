/*
 * A birch variant of BiomeGenForest. Forest's constructor runs first; then this one lowers
 * Temperature to 0.6 and replaces Forest's decoration list with one whose tree entry is Birch.
 */
using System.Collections.Generic;
using Planet.Enums;
using Planet.Model.Map.Block;
using Planet.Service.Singleplayer.ChunkContent.Generator;
using Planet.Tools.Map;

namespace Planet.Service.Singleplayer.ChunkContent.Biome {
	public class BiomeGenBirchForest : BiomeGenForest {
		public BiomeGenBirchForest(IBlockDataFactory blockDataFactory, IBlockSet blockSet, IDecoratorFactory decoratorFactory, byte id, float baseHeight, float heightVariation)
			: base(blockDataFactory, blockSet, decoratorFactory, id, baseHeight, heightVariation) {
			Temperature = 0.6f;
			
			BiomeDecorator.Decorations = new List<DecoratorsPerChunk> {
				new DecoratorsPerChunk(0, decoratorFactory.CreateDecorator(DecoratorType.HugeMushroom)), 
				new DecoratorsPerChunk(15, decoratorFactory.CreateDecorator(DecoratorType.Birch)), 
				new DecoratorsPerChunk(38, decoratorFactory.CreateDecorator(DecoratorType.Grass)), 
				new DecoratorsPerChunk(1, decoratorFactory.CreateDecorator(DecoratorType.Flower)), 
				new DecoratorsPerChunk(5, decoratorFactory.CreateDecorator(DecoratorType.DoublePlants))};
		}

		public override TreeData PickRandomTree(System.Random rand, Vector3i position) {
			// Always returns (17, 2, 18, 2), replacing Forest's even split between this and (17,
			// 0, 18, 0). PickRandomDoubleGrass is still inherited from Forest.
			return new TreeData(17, 2, 18, 2);
		}
	}
}
