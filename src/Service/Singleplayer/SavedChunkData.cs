/*
 * Value holder for one saved chunk: its column position, block data, biome arrays and whether
 * lighting was already calculated.
 */
using Planet.Model.Map.Block;
using Planet.Tools.Map;

namespace Planet.Service.Singleplayer
{
	public struct SavedChunkData
	{
		public BlockData[] BlockData;
		public byte[][] Biomes;
		public Vector2i Position;
		public bool LightCalculated;

		public SavedChunkData(Vector2i position, BlockData[] blockData, byte[][] biomes, bool lightCalculated)
		{
			Position = position;
			Biomes = biomes;
			BlockData = blockData;
			LightCalculated = lightCalculated;
		}
	}
}
