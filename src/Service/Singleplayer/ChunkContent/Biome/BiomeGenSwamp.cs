/*
 * Configures a swamp biome: temperature 0.8 with precipitation, slime added to the monster list,
 * and decorations led by sugar cane and huge mushrooms. Its flower picker always gives the same
 * result.
 */
using System.Collections.Generic;
using Planet.Enums;
using Planet.Model.Map.Block;
using Planet.Service.Singleplayer.ChunkContent.Generator;
using Planet.Tools;
using Planet.Tools.Map;

namespace Planet.Service.Singleplayer.ChunkContent.Biome
{
	public class BiomeGenSwamp : BiomeGenBase
	{
		public BiomeGenSwamp(IBlockDataFactory blockDataFactory, IBlockSet blockSet, IDecoratorFactory decoratorFactory, byte id, float baseHeight, float heightVariation) : base(blockDataFactory, blockSet, decoratorFactory, id, baseHeight, heightVariation)
		{
			Temperature = 0.8f;
			IsCanPrecipitate = true;
			// Added to whatever the base constructor put in SpawnableMonsterList rather than
			// replacing it; weight 10, in groups of 1 to 3.
			SpawnableMonsterList.Add(new SpawnListEntry(EntityType.Slime, 10, 1, 3));
			BiomeDecorator.Decorations = new List<DecoratorsPerChunk>
			                             {
				                             new DecoratorsPerChunk(8, decoratorFactory.CreateDecorator(DecoratorType.HugeMushroom)),
				                             new DecoratorsPerChunk(2, decoratorFactory.CreateDecorator(DecoratorType.StandardTree)),
				                             new DecoratorsPerChunk(4, decoratorFactory.CreateDecorator(DecoratorType.Mushroom)),
				                             new DecoratorsPerChunk(5, decoratorFactory.CreateDecorator(DecoratorType.Grass)),
				                             new DecoratorsPerChunk(1, decoratorFactory.CreateDecorator(DecoratorType.Flower)),
				                             new DecoratorsPerChunk(10, decoratorFactory.CreateDecorator(DecoratorType.SugarCane))
			                             };
		}

		/// <summary>
		/// Ignores rand and position, so every swamp flower is FlowersId with metadata 1.
		/// </summary>
		public override Couple<byte, byte> PickRandomFlower(System.Random rand, Vector3i position)
		{
			return new Couple<byte, byte>(BlockFactory.FlowersId, 1);
		}
	}
}
