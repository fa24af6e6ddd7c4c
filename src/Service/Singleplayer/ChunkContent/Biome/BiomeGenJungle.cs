/*
 * A warm biome at 0.95 with precipitation on, shrub tree, grass and flower entries, extra chicken
 * and ocelot spawn entries, its own tree data, and a grass picker weighted toward metadata 1.
 */
using Planet.Enums;
using Planet.Model.Map.Block;
using Planet.Tools;
using Planet.Tools.Map;
using System;
using System.Collections.Generic;
using Planet.Service.Singleplayer.ChunkContent.Generator;

namespace Planet.Service.Singleplayer.ChunkContent.Biome {
	public class BiomeGenJungle : BiomeGenBase {
		public BiomeGenJungle(IBlockDataFactory blockDataFactory, IBlockSet blockSet, IDecoratorFactory decoratorFactory,
			byte id, float baseHeight, float heightVariation)
			: base(blockDataFactory, blockSet, decoratorFactory, id, baseHeight, heightVariation) {
			Temperature = 0.95f;

			IsCanPrecipitate = true;

			BiomeDecorator.Decorations = new List<DecoratorsPerChunk> {
				new DecoratorsPerChunk(20, decoratorFactory.CreateDecorator(DecoratorType.ShrubTree)), 
				new DecoratorsPerChunk(25, decoratorFactory.CreateDecorator(DecoratorType.Grass)), 
				new DecoratorsPerChunk(4, decoratorFactory.CreateDecorator(DecoratorType.Flower))
			};
			
			// Added beside the base Chicken entry rather than replacing it, so the creature list
			// holds two Chicken entries.
			SpawnableCreatureList.Add(new SpawnListEntry(EntityType.Chicken, 10, 4, 4));
			SpawnableCreatureList.Add(new SpawnListEntry(EntityType.Ocelot, 2, 1, 1));
		}
		
		public override Couple<byte, byte> PickRandomGrass(Random rand, Vector3i position) {
			// Next(4) gives metadata 2 on a 0 and metadata 1 otherwise, so three picks in four get
			// metadata 1.
			return rand.Next(4) == 0 ? new Couple<byte, byte>((byte) 31, 2) : new Couple<byte, byte>((byte) 31, 1);
		}

		public override TreeData PickRandomTree(Random rand, Vector3i position) {
			return new TreeData(17, 3, 18, 3);
		}
	}
}
