namespace Planet.Service.Singleplayer.ChunkContent.Layer
{
	/// <summary>
	/// Lays the river branch over the biomes: a river cell (7) replaces any land biome, oceans
	/// keep theirs, and a cell with no river keeps its biome.
	/// </summary>
	public class GenLayerRiverMix : GenLayer
	{
		private const int River = 7;
		private readonly GenLayer _riverLayer;

		public GenLayerRiverMix(long seed, GenLayer biomeLayer, GenLayer riverLayer) : base(seed)
		{
			Parent = biomeLayer;
			_riverLayer = riverLayer;
		}

		/// <summary>
		/// The river branch is outside Parent, so it is seeded here too.
		/// </summary>
		public override void InitWorldGenSeed(long seed)
		{
			_riverLayer.InitWorldGenSeed(seed);
			base.InitWorldGenSeed(seed);
		}

		public override int[] GetInts(int areaX, int areaY, int areaWidth, int areaHeight)
		{
			int[] biomes = Parent.GetInts(areaX, areaY, areaWidth, areaHeight);
			int[] rivers = _riverLayer.GetInts(areaX, areaY, areaWidth, areaHeight);
			int[] array = new int[areaWidth * areaHeight];
			for (int i = 0; i < array.Length; i++)
			{
				int biome = biomes[i];
				bool ocean = biome == 0 || biome == 24;
				array[i] = !ocean && rivers[i] == River ? River : biome;
			}
			return array;
		}
	}
}
