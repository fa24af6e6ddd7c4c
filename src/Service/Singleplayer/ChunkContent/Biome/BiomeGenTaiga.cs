/*
 * Configures a cold taiga biome and serves as the base for BiomeGenMegaTaiga and
 * BiomeGenMegaSpurceTaiga. Those subclasses keep its wolf entry and pickers but replace its
 * temperature and decorations. Grass picks here are random, while tree picks are fixed.
 */
using System.Collections.Generic;
using Planet.Enums;
using Planet.Model.Map.Block;
using Planet.Model.Map.Block.Data;
using Planet.Service.Singleplayer.ChunkContent.Generator;
using Planet.Tools;
using Planet.Tools.Map;

namespace Planet.Service.Singleplayer.ChunkContent.Biome
{
	public class BiomeGenTaiga : BiomeGenBase
	{
		public BiomeGenTaiga(IBlockDataFactory blockDataFactory, IBlockSet blockSet, IDecoratorFactory decoratorFactory, byte id, float baseHeight, float heightVariation) : base(blockDataFactory, blockSet, decoratorFactory, id, baseHeight, heightVariation)
		{
			Temperature = 0.1f;
			IsCanPrecipitate = true;
			BiomeDecorator.Decorations = new List<DecoratorsPerChunk>
			                             {
				                             new DecoratorsPerChunk(15, decoratorFactory.CreateDecorator(DecoratorType.StandardTree)),
				                             new DecoratorsPerChunk(1, decoratorFactory.CreateDecorator(DecoratorType.Mushroom)),
				                             new DecoratorsPerChunk(1, decoratorFactory.CreateDecorator(DecoratorType.Grass)),
				                             new DecoratorsPerChunk(7, decoratorFactory.CreateDecorator(DecoratorType.DoublePlants))
			                             };
			// Wolves go into SpawnableMonsterList with weight 8 and groups of exactly 4.
			SpawnableMonsterList.Add(new SpawnListEntry(EntityType.Wolf, 8, 4, 4));
		}

		public override Couple<byte, byte> PickRandomGrass(System.Random rand, Vector3i position)
		{
			// rand.Next(5) is 0 one time in five, which gives a fern; the other four times give
			// plain grass.
			return rand.Next(5) == 0 ? new Couple<byte, byte>(BlockFactory.GrassId, (byte) GrassBlock.GrassMetadata.Fern) : new Couple<byte, byte>(BlockFactory.GrassId, (byte) GrassBlock.GrassMetadata.Grass);
		}

		/// <summary>
		/// Returns the same TreeData on every call, and both mega subclasses inherit this picker.
		/// </summary>
		public override TreeData PickRandomTree(System.Random rand, Vector3i position)
		{
			return new TreeData(17, 1, 18, 1);
		}
	}
}
