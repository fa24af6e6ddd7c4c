/*
 * The forest biome, used directly and as parent of the birch and flower forests: temperature 0.7,
 * precipitation on, a six-entry decoration list, tree picks split between two variants, and
 * double-grass picks split three ways.
 */
using Planet.Enums;
using Planet.Model.Map.Block;
using Planet.Tools;
using Planet.Tools.Map;
using System;
using System.Collections.Generic;
using Planet.Service.Singleplayer.ChunkContent.Generator;

namespace Planet.Service.Singleplayer.ChunkContent.Biome {
	using Enums;

	public class BiomeGenForest : BiomeGenBase {
		public BiomeGenForest(IBlockDataFactory blockDataFactory, IBlockSet blockSet, IDecoratorFactory decoratorFactory,
			byte id, float baseHeight, float heightVariation)
			: base(blockDataFactory, blockSet, decoratorFactory, id, baseHeight, heightVariation) {
			Temperature = 0.7f;
			
			IsCanPrecipitate = true;

			BiomeDecorator.Decorations = new List<DecoratorsPerChunk> {
				new DecoratorsPerChunk(0, decoratorFactory.CreateDecorator(DecoratorType.HugeMushroom)), 
				new DecoratorsPerChunk(2, decoratorFactory.CreateDecorator(DecoratorType.HighTree)), 
				new DecoratorsPerChunk(15, decoratorFactory.CreateDecorator(DecoratorType.StandardTree)), 
				new DecoratorsPerChunk(38, decoratorFactory.CreateDecorator(DecoratorType.Grass)), 
				new DecoratorsPerChunk(1, decoratorFactory.CreateDecorator(DecoratorType.Flower)), 
				new DecoratorsPerChunk(5, decoratorFactory.CreateDecorator(DecoratorType.DoublePlants))
			};
			
			// Depends on the id passed in, not on the class: only ids 4 and 18 add the Wolf entry,
			// and subclasses run the same check for whatever id they receive.
			if (id == 4 || id == 18)
				SpawnableMonsterList.Add(new SpawnListEntry(EntityType.Wolf, 5, 4, 4));
		}

		public override TreeData PickRandomTree(Random rand, Vector3i position) {
			// Next(2) gives (17, 0, 18, 0) or (17, 2, 18, 2) with equal odds.
			return rand.Next(2) == 0 ? new TreeData(17, 0, 18, 0) : new TreeData(17, 2, 18, 2);
		}

		public override Couple<byte, byte> PickRandomDoubleGrass(Random rand, Vector3i position) {
			// Next(3) returning 0, 1 or 2 maps to metadata 1, 4 or 5 of id 175, one third each.
			int i = rand.Next(3);
			return i == 0
				? new Couple<byte, byte>((byte) 175, 1)
				: (i == 1 ? new Couple<byte, byte>((byte) 175, 4) : new Couple<byte, byte>((byte) 175, 5));
		}
	}
}
