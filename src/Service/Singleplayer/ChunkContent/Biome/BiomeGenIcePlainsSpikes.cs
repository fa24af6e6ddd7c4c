/*
 * Extends BiomeGenIcePlains, replacing its tree list with ice spike, ice path and standard tree
 * entries.
 */
using System.Collections.Generic;
using Planet.Enums;
using Planet.Model.Map.Block;
using Planet.Service.Singleplayer.ChunkContent.Generator;

namespace Planet.Service.Singleplayer.ChunkContent.Biome {
	public class BiomeGenIcePlainsSpikes : BiomeGenIcePlains {
		public BiomeGenIcePlainsSpikes(IBlockDataFactory blockDataFactory, IBlockSet blockSet, IDecoratorFactory decoratorFactory, 
			byte id, float baseHeight, float heightVariation) : base(blockDataFactory, blockSet, decoratorFactory, id, 
				baseHeight, heightVariation) {
			BiomeDecorator.Decorations = new List<DecoratorsPerChunk> {
				new DecoratorsPerChunk(3, decoratorFactory.CreateDecorator(DecoratorType.IceSpikes)), 
				new DecoratorsPerChunk(2, decoratorFactory.CreateDecorator(DecoratorType.IcePath)), 
				new DecoratorsPerChunk(5, decoratorFactory.CreateDecorator(DecoratorType.StandardTree))
			};
			
			// This entry goes into the creature list, not the monster list, so GetSpawnableList
			// returns it for CreatureType.Creature.
			SpawnableCreatureList.Add(new SpawnListEntry(EntityType.Skeleton, 25, 2, 3));
		}
	}
}
