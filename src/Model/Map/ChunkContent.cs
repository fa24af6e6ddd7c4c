/*
 * Holds the data for one chunk: a flat block array of Chunk.BLOCKS_COUNT entries, 16x16 height,
 * precipitation-height and biome grids, rental and climate settings, and a list of open block
 * entities. The constructor allocates every row, so readers never meet a null inner array. Reset
 * prepares the object for reuse, and Dispose only notifies Disposing subscribers.
 */
using System;
using System.Collections.Generic;
using Planet.Model.Map.Block;
using protocol;

namespace Planet.Model.Map
{
	public class ChunkContent:IChunkContent
	{
		public ChunkContent()
		{
			Blocks = new BlockData[Chunk.BLOCKS_COUNT];
			HeightMap = new short[16][];
			PrecipitationHeightMap = new short[16][];
			for (int i = 0; i < HeightMap.Length; i++)
			{
				HeightMap[i]=new short[16];
				PrecipitationHeightMap[i]=new short[16];
			}
            Biomes = new byte[16][];
            for (int i = 0; i < Biomes.Length; i++)
            {
                Biomes[i] = new byte[16];
            }
			OpenBlockEntities = new List<pBlockEntity>();
		    IsRentable = false;
		}

		public event Action<IChunkContent> Disposing;

		public BlockData[] Blocks { get; set; }

		public short[][] HeightMap { get; set; }

        public byte[][] Biomes { get; set; }

		public short[][] PrecipitationHeightMap { get; set; }

		public long TTL { get; set; }

		public bool IsRentable { get; set; }

		public long RenterId { get; set; }

		public float Temperature { get; set; }

		public bool CanPrecipitate { get; set; }

		public bool PermitsPvp { get; set; }

		public long RentTimeLeft { get; set; }

		public long DailyRentPrice { get; set; }

		public byte AttackMobsAllowed { get; set; }

		public bool LightCalculated { get; set; }

		public List<pBlockEntity> OpenBlockEntities { get; set; }

		/// <summary>
		/// Frees nothing itself; it only raises Disposing with this instance.
		/// </summary>
		public void Dispose()
		{
			if (Disposing != null)
			{
				Disposing(this);
			}
		}

		/// <summary>
		/// Zeroes only HeightMap and replaces OpenBlockEntities with a new list; Blocks, Biomes,
		/// PrecipitationHeightMap and the rental and climate fields keep their values.
		/// </summary>
		public void Reset()
		{
			for (int x = 0; x < HeightMap.Length; x++)
			{
				for (int y = 0; y < HeightMap[x].Length; y++)
				{
					HeightMap[x][y]=0;
				}
			}
			OpenBlockEntities = new List<pBlockEntity>();
		}
	}
}
