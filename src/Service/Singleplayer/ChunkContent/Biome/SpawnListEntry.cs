/*
 * Stores one creature type with its spawn weight and group size range, all fixed at construction.
 * The class defines no equality, so SpawnList's weight dictionary tells entries apart by
 * reference.
 */
using Planet.Enums;

namespace Planet.Service.Singleplayer.ChunkContent.Biome
{
	public class SpawnListEntry
	{
		public SpawnListEntry(EntityType entityType, int weight, int minGroupCount, int maxGroupCount)
		{
			ItemWeight = weight;
			EntityType = entityType;
			MinGroupCount = minGroupCount;
			MaxGroupCount = maxGroupCount;
		}

		public int ItemWeight { get; private set; }

		public EntityType EntityType { get; private set; }

		public int MinGroupCount { get; private set; }

		public int MaxGroupCount { get; private set; }
	}
}
