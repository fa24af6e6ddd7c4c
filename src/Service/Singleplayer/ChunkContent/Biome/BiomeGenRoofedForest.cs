/*
 * Configures a forest variant built on BiomeGenForest. Its constructor swaps in a decoration list
 * dominated by CanopyTree and grass, and its tree picker returns one fixed TreeData.
 */
using System.Collections.Generic;
using Planet.Enums;
using Planet.Model.Map.Block;
using Planet.Service.Singleplayer.ChunkContent.Generator;
using Planet.Tools;
using Planet.Tools.Map;

namespace Planet.Service.Singleplayer.ChunkContent.Biome
{
	public class BiomeGenRoofedForest : BiomeGenForest
	{
		public BiomeGenRoofedForest(IBlockDataFactory blockDataFactory, IBlockSet blockSet, IDecoratorFactory decoratorFactory, byte id, float baseHeight, float heightVariation) : base(blockDataFactory, blockSet, decoratorFactory, id, baseHeight, heightVariation)
		{
			// This is assigned after the BiomeGenForest constructor has run, so the list replaces
			// whatever that constructor set.
			BiomeDecorator.Decorations = new List<DecoratorsPerChunk>
			                             {
				                             new DecoratorsPerChunk(1, decoratorFactory.CreateDecorator(DecoratorType.HugeMushroom)),
				                             new DecoratorsPerChunk(20, decoratorFactory.CreateDecorator(DecoratorType.CanopyTree)),
				                             new DecoratorsPerChunk(38, decoratorFactory.CreateDecorator(DecoratorType.Grass)),
				                             new DecoratorsPerChunk(1, decoratorFactory.CreateDecorator(DecoratorType.Flower)),
				                             new DecoratorsPerChunk(5, decoratorFactory.CreateDecorator(DecoratorType.DoublePlants))
			                             };
		}

		/// <summary>
		/// Ignores rand and position, so every tree in this biome gets the same TreeData.
		/// </summary>
		public override TreeData PickRandomTree(System.Random rand, Vector3i position)
		{
			return new TreeData(17, 0, 18, 0);
		}
	}
}
