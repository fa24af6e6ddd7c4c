/*
 * Builds a chain of grid layers that turns a world seed into a 2D grid of integer biome ids, and
 * holds the seeding and random-draw helpers those layers share. Each layer's GetInts asks its
 * Parent for an area, often widened by one cell on every side, and rewrites each cell from what it
 * reads, so requests flow down the chain and arrays flow back up. Draws are per cell: a layer
 * mixes its own seed with the world seed, then reseeds from the cell's coordinates before drawing.
 * InitAllBiomeGenerators wires and seeds the chain, and must run before any layer reaches the
 * static biome library.
 */
using System.Collections.Generic;
using Planet.Scripts.Enums;
using Planet.Service.Singleplayer.ChunkContent.Biome;
using Planet.Service.SinglePlayer.ChunkContent.Layer;

namespace Planet.Service.Singleplayer.ChunkContent.Layer
{
	public abstract class GenLayer : IGenLayer
	{
		/// <summary>
		/// Maps one BiomeType to another; GenLayerHills looks a cell's id up here when its flag is
		/// set, and a missing key leaves the id as it is.
		/// </summary>
		protected static Dictionary<BiomeType, BiomeType> Mutated2Base = new()
		{
			{ BiomeType.SunflowerPlains, BiomeType.Plains },
			{ BiomeType.DesertM, BiomeType.Desert },
			{ BiomeType.ExtremeHillM, BiomeType.ExtremeHill },
			{ BiomeType.FlowerForest, BiomeType.Forest },
			{ BiomeType.TaigaM, BiomeType.Taiga },
			{ BiomeType.SwampM, BiomeType.Swamp },
			{ BiomeType.IcePlainsSpikes, BiomeType.IcePlains },
			{ BiomeType.JungleM, BiomeType.Jungle },
			{ BiomeType.JungleEdgeM, BiomeType.JungleEdge },
			{ BiomeType.BirchForestM, BiomeType.BirchForest },
			{ BiomeType.BirchForestMHills, BiomeType.BirchForest },
			{ BiomeType.RoofedForestM, BiomeType.RoofedForest },
			{ BiomeType.ColdTaigaM, BiomeType.ColdTaiga },
			{ BiomeType.MegaSpurceTaiga, BiomeType.MegaTaiga },
			{ BiomeType.MegaSpurceTaigaHills, BiomeType.MegaTaigaHills },
			{ BiomeType.ExtremeHillPlusM, BiomeType.ExtremeHillPlus },
			{ BiomeType.SavannaM, BiomeType.Savanna },
			{ BiomeType.MesaBryce, BiomeType.Mesa },
			{ BiomeType.MesaPlateauFM, BiomeType.MesaPlateauF },
			{ BiomeType.MesaPlateauM, BiomeType.MesaPlateau }
		};

		/// <summary>
		/// Layer this one reads from; GenLayerIsland never sets it, which ends the InitWorldGenSeed
		/// recursion there.
		/// </summary>
		protected GenLayer Parent;
		/// <summary>
		/// Mix of the world seed and BaseSeed; also added back in after every NextInt draw.
		/// </summary>
		private long _worldGenSeed;
		/// <summary>
		/// Per-cell state: reset by InitChunkSeed and advanced by each NextInt, so a cell's later
		/// draws depend on how many came before it.
		/// </summary>
		private long _chunkSeed;
		protected long BaseSeed;
		/// <summary>
		/// Static, so one library serves all layers and each InitAllBiomeGenerators call replaces
		/// it; only BiomesEqualOrMesaPlateau reads it.
		/// </summary>
		private static IBiomeLibrary _biomeLibrary;

		protected GenLayer(long seed)
		{
			this.BaseSeed = seed;
			// Three rounds of s = s * (s * A + B) + seed, relying on unchecked 64-bit wraparound,
			// spread small seeds such as 1, 2 or 2000 across the whole long range.
			this.BaseSeed *= this.BaseSeed * 6364136223846793005L + 1442695040888963407L;
			this.BaseSeed += seed;
			this.BaseSeed *= this.BaseSeed * 6364136223846793005L + 1442695040888963407L;
			this.BaseSeed += seed;
			this.BaseSeed *= this.BaseSeed * 6364136223846793005L + 1442695040888963407L;
			this.BaseSeed += seed;
		}

		public static GenLayer[] InitAllBiomeGenerators(long seed, IBiomeLibrary biomeLibrary)
		{
			_biomeLibrary = biomeLibrary;
			
			// 第一阶段1
			GenLayer layerPre = new GenLayerIsland(1L);
			// 扩大1
			layerPre = new GenLayerFuzzyZoom(2000L, layerPre);
			// 第一阶段2
			GenLayer layer = new GenLayerAddIsland(1L, layerPre);
			// 扩大2
			layer = new GenLayerZoom(2001L, layer);
			// 第一阶段3
			layer = new GenLayerAddIsland(2L, layer);
			GenLayerAddIsland genLayerIsland = new GenLayerAddIsland(50L, layer);
			GenLayerAddIsland genLayerIsland2 = new GenLayerAddIsland(70L, genLayerIsland);
			// 多余的海洋移除
			GenLayerRemoveTooMuchOcean genLayerRemoveTooMuchOcean = new GenLayerRemoveTooMuchOcean(2L, genLayerIsland2);
			// 冰
			GenLayerAddSnow genLayerAddSnow = new GenLayerAddSnow(2L, genLayerRemoveTooMuchOcean);

			// 第一阶段4
			GenLayer genLayerIsland3 = new GenLayerAddIsland(3L, genLayerAddSnow);
			GenLayerEdge genLayerEdge = new GenLayerEdge(2L, genLayerIsland3, Mode.CoolWarm);
			genLayerEdge = new GenLayerEdge(2L, genLayerEdge, Mode.HeatIce);
			genLayerEdge = new GenLayerEdge(3L, genLayerEdge, Mode.Special);
			// 扩大3
			GenLayerZoom genLayerZoom = new GenLayerZoom(2002L, genLayerEdge);
			// 扩大4
			genLayerZoom = new GenLayerZoom(2003L, genLayerZoom);
			// 第一阶段4追加
			GenLayerAddIsland genLayerAddIsland = new GenLayerAddIsland(4L, genLayerZoom);
			// 深海
			GenLayerDeepOcean genLayerDeepOcean = new GenLayerDeepOcean(4L, genLayerAddIsland);
			GenLayer genLayer = GenLayerZoom.Magnify(1000L, genLayerDeepOcean, 0);
			// 地域选择开始
			int num = 4;
			// num2 copies num so the river branch's extra Magnify count follows the zoom count of
			// the loop below; change both together.
			int num2 = num;
			GenLayer layerPre2 = GenLayerZoom.Magnify(1000L, genLayer, 0);
			// 河川初期化
			GenLayerRiverInit genLayerRiverInit = new GenLayerRiverInit(100L, layerPre2);
			// 地域选择
			GenLayerBiome genLayerBiome = new GenLayerBiome(200L, genLayer);
			GenLayer layer2 = GenLayerZoom.Magnify(1000L, genLayerBiome, 2);
			// 地域端
			GenLayerBiomeEdge genLayerBiomeEdge = new GenLayerBiomeEdge(1000L, layer2);
			GenLayer parent2 = GenLayerZoom.Magnify(1000L, genLayerRiverInit, 2);
			// 丘陵
			GenLayer genLayerHills = new GenLayerHills(1000L, genLayerBiomeEdge, parent2);
			GenLayer layerPre3 = GenLayerZoom.Magnify(1000L, genLayerRiverInit, 2);
			layerPre3 = GenLayerZoom.Magnify(1000L, layerPre3, num2);
			// 河川
			GenLayerRiver genLayerRiver = new GenLayerRiver(1L, layerPre3);
			// 平滑化
			GenLayerSmooth genLayerSmooth = new GenLayerSmooth(1000L, genLayerRiver);
			// 地域选择完了
			genLayerHills = new GenLayerRareBiome(1001L, genLayerHills);
			// With num = 4: i = 0 zooms then adds islands, i = 1 zooms then adds shores, i = 2 and
			// 3 only zoom; the num == 1 test gives a single-pass chain its shores too.
			for (int i = 0; i < num; i++)
			{
				genLayerHills = new GenLayerZoom(1000 + i, genLayerHills);
				if (i == 0)
				{
					genLayerHills = new GenLayerAddIsland(3L, genLayerHills);
				}
				if (i == 1 || num == 1)
				{
					genLayerHills = new GenLayerShore(1000L, genLayerHills);
				}
			}
			// 平滑化（浜）
			GenLayerSmooth genLayerSmooth2 = new GenLayerSmooth(1000L, genLayerHills);
			// 河川混入
			GenLayerRiverMix genLayerRiverMix = new GenLayerRiverMix(100L, genLayerSmooth2, genLayerSmooth);
			GenLayer layerPre4 = new GenLayerVoronoiZoom(10L, genLayerRiverMix);
			// Seeding comes last because InitWorldGenSeed follows the Parent links the
			// constructors above have set.
			genLayerRiverMix.InitWorldGenSeed(seed);
			layerPre4.InitWorldGenSeed(seed);
			// Slots 0 and 2 hold the same river-mix layer; slot 1 holds the Voronoi zoom built on
			// it.
			return new GenLayer[] { genLayerRiverMix, layerPre4, genLayerRiverMix };
		}

		/// <summary>
		/// Seeds the parent first, then mixes the given seed with this layer's BaseSeed in three
		/// rounds, so layers built with different seeds end with different world seeds.
		/// </summary>
		public virtual void InitWorldGenSeed(long seed)
		{
			this._worldGenSeed = seed;
			if (Parent != null)
			{
				Parent.InitWorldGenSeed(seed);
			}
			this._worldGenSeed *= this._worldGenSeed * 6364136223846793005L + 1442695040888963407L;
			this._worldGenSeed += this.BaseSeed;
			this._worldGenSeed *= this._worldGenSeed * 6364136223846793005L + 1442695040888963407L;
			this._worldGenSeed += this.BaseSeed;
			this._worldGenSeed *= this._worldGenSeed * 6364136223846793005L + 1442695040888963407L;
			this._worldGenSeed += this.BaseSeed;
		}

		/// <summary>
		/// Call once per cell before NextInt: folding in x, z, x, z makes the draws depend only on
		/// world seed, layer and cell, not on the area requested or the visiting order.
		/// </summary>
		public void InitChunkSeed(long x, long z)
		{
			this._chunkSeed = this._worldGenSeed;
			this._chunkSeed *= this._chunkSeed * 6364136223846793005L + 1442695040888963407L;
			this._chunkSeed += x;
			this._chunkSeed *= this._chunkSeed * 6364136223846793005L + 1442695040888963407L;
			this._chunkSeed += z;
			this._chunkSeed *= this._chunkSeed * 6364136223846793005L + 1442695040888963407L;
			this._chunkSeed += x;
			this._chunkSeed *= this._chunkSeed * 6364136223846793005L + 1442695040888963407L;
			this._chunkSeed += z;
		}

		/// <summary>
		/// Takes the chunk seed shifted right by 24 modulo x, moves a negative remainder into
		/// range, then advances the seed; gives [0, x) for x &gt; 0 and throws
		/// DivideByZeroException for x = 0. E.g. -7 with x = 5: -7 % 5 = -2, plus 5 gives 3.
		/// </summary>
		protected int NextInt(int x)
		{
			int num = (int)((this._chunkSeed >> 24) % (long)x);
			if (num < 0)
			{
				num += x;
			}
			this._chunkSeed *= this._chunkSeed * 6364136223846793005L + 1442695040888963407L;
			this._chunkSeed += this._worldGenSeed;
			return num;
		}

		protected int SelectRandom(int[] array)
		{
			return array[this.NextInt(array.Length)];
		}

		/// <summary>
		/// Returns the most frequent of the four values: a single pair beats two singletons, so (5,
		/// 5, 7, 9) gives 5, while two different pairs such as (5, 5, 7, 7), or four distinct
		/// values, go to SelectRandom and spend one NextInt.
		/// </summary>
		protected virtual int SelectModeOrRandom(int x, int y, int z, int k)
		{
			return (y == z && z == k) ? y : ((x == y && x == z) ? x : ((x == y && x == k) ? x : ((x == z && x == k) ? x : ((x == y && z != k) ? x : ((x == z && y != k) ? x : ((x == k && y != z) ? x : ((y == z && x != k) ? y : ((y == k && x != z) ? y : ((z == k && x != y) ? z : this.SelectRandom(new int[] { x, y, z, k }))))))))));
		}

		/// <summary>
		/// Equal ids count as a match. Otherwise the answer depends on whether the ids are 38 or
		/// 39, with a library comparison when the first id is neither.
		/// </summary>
		protected bool BiomesEqualOrMesaPlateau(int biomeIDA, int biomeIDB)
		{
			if (biomeIDA == biomeIDB)
			{
				return true;
			}
			if (biomeIDA != 38 && biomeIDA != 39)
			{
				// Needs _biomeLibrary set by InitAllBiomeGenerators; a null entry for either id
				// gives false.
				IBiomeGenBase biomeGenBaseA = _biomeLibrary.BiomesList[biomeIDA];
				IBiomeGenBase biomeGenBaseB = _biomeLibrary.BiomesList[biomeIDB];
				return biomeGenBaseA != null && biomeGenBaseB != null && biomeGenBaseA.IsEqualsTo(biomeGenBaseB);
			}
			return biomeIDB == 38 || biomeIDB == 39;
		}

		/// <summary>
		/// Returns areaWidth * areaHeight ids, row-major, index x + y * areaWidth, for the area
		/// starting at cell (areaX, areaY).
		/// </summary>
		public abstract int[] GetInts(int areaX, int areaY, int areaWidth, int areaHeight);
	}
}
