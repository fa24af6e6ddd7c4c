/*
 * Builds the registry of biome generators by asking the Ninject kernel for one IBiomeGenBase per
 * BiomeType name and keying each by its BiomeId. It then hands itself to every decorator in those
 * biomes' lists, and it fixes which biome ids are listed as spawn biomes.
 */
using System;
using System.Collections.Generic;
using Ninject;
using Planet.Model.Singleplayer;
using Planet.Scripts.Enums;
using Planet.Service.Singleplayer.ChunkContent.Generator;
using UnityEngine;

namespace Planet.Service.Singleplayer.ChunkContent.Biome
{
	public class BiomeLibrary : IBiomeLibrary
	{
		private readonly Dictionary<int, IBiomeGenBase> _biomeList;
		private readonly HashSet<int> _biomesToSpawn;

		public BiomeLibrary(IKernel kernel)
		{
			_biomeList = new Dictionary<int, IBiomeGenBase>();
			// These six forest and taiga ids are what BiomesToSpawn exposes.
			_biomesToSpawn = new HashSet<int>
			{
				(int) BiomeType.Forest,
				(int) BiomeType.ForestHills,
				(int) BiomeType.RoofedForest,
				(int) BiomeType.Taiga,
				(int) BiomeType.TaigaHills,
				(int) BiomeType.MegaTaiga
			};
			Array biomes = Enum.GetValues(typeof(BiomeType));

			for (int i = 0; i < biomes.Length; i++)
			{
				IBiomeGenBase biome = kernel.Get<IBiomeGenBase>(biomes.GetValue(i).ToString());
				// Dictionary.Add throws if two bindings report the same BiomeId.
				_biomeList.Add(biome.BiomeId, biome);

				if (biome.BiomeDecorator != null)
				{
					List<DecoratorsPerChunk> decs = biome.BiomeDecorator.Decorations;

					if (decs != null)
					{
						for (int j = 0; j < decs.Count; j++)
						{
							// Decorators receive the library while it is still being filled, so at
							// this moment biomes later in the enum are not yet in BiomesList.
							decs[j].Decorator.SetBiomeLibrary(this);
						}
					}
				}
			}
		}

		public Dictionary<int, IBiomeGenBase> BiomesList
		{
			get { return _biomeList; }
		}

		public HashSet<int> BiomesToSpawn
		{
			get { return _biomesToSpawn; }
		}
	}
}
