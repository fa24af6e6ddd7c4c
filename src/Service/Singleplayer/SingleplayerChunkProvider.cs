/*
 * Supplies chunk contents for the singleplayer map. Chunks whose coordinates are in the saved set
 * are read through the NBT file service, and the rest are built by the map generator. Initialize
 * must run before GetChunks so the saved set exists. Every chunk reaches the caller through
 * onChunkDataReady, and generated coordinates are also announced through ChunksGenerate. Release
 * drops the handlers and references and passes the generator on to be released.
 */
using System;
using System.Collections.Generic;
using Planet.Enums;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Service.Singleplayer.ChunkContent.Generator;
using Planet.Tools;
using Planet.Tools.Map;
using UnityEngine;
using Uniject.Interface;

namespace Planet.Service.Singleplayer
{
	public class SingleplayerChunkProvider : ISingleplayerChunkProvider
	{
		private IMapGenerator _mapGenerator;
		private INbtFileService _nbtFileService;
		private HashSet<Vector2i> _savedCoords;
		public event Action<List<Vector2i>> ChunksGenerate;

		public SingleplayerChunkProvider(INbtFileService nbtFileService, IMapGenerator mapGenerator)
		{
			_nbtFileService = nbtFileService;
			_mapGenerator = mapGenerator;
			// The generator type is fixed at construction.
			_mapGenerator.Initialize(GeneratorType.CavesAndWood);
		}

		public IList<IReleasable> Release()
		{
			ChunksGenerate = null;
			var list = new List<IReleasable>
			{
				_mapGenerator
			};
			_mapGenerator = null;
			_nbtFileService = null;
			return list;
		}

		public IndexedDictionary<Vector2i, IChunkContent> GetChunks(List<Vector2i> chunksCoords, Action<Vector2i, IChunkContent> onChunkDataReady)
		{
			var saved = new List<Vector2i>();
			var generated = new List<Vector2i>();
			for (int i = 0; i < chunksCoords.Count; i++)
			{
				Vector2i coords = chunksCoords[i];
				// This relies on _savedCoords, which only Initialize fills.
				if (_savedCoords.Contains(coords))
				{
					saved.Add(coords);
				}
				else
				{
					generated.Add(coords);
				}
			}

			var result = new IndexedDictionary<Vector2i, IChunkContent>();
			if (saved.Count > 0)
			{
				// First holds the chunks that were loaded, and Second holds coordinates that could
				// not be loaded, which fall back to generation.
				var loaded = _nbtFileService.ChunkProcessor.LoadChunks(saved);
				result.AddRange(loaded.First);
				if (loaded.Second.Count > 0)
				{
					generated.AddRange(loaded.Second);
				}
			}

			if (generated.Count > 0)
			{
				// Generated chunks come back only through the callback, so the returned dictionary
				// holds only the loaded chunks.
				_mapGenerator.GetChunks(generated, onChunkDataReady);
				OnChunksGenerate(generated);
			}

			// Invoke all already generated chunks
			foreach (var item in result)
			{
				// The loaded chunks are reported after generation has been started.
				onChunkDataReady.Invoke(item.Key, item.Value);
			}

			return result;
		}

		public void Initialize(SingleplayerMapType mapType)
		{
			// For a saved map, every coordinate from (0,0) up to the map size inclusive counts as
			// saved. For example, a size of (2,1) gives 3×2 = 6 coordinates.
			if (mapType == SingleplayerMapType.Saved)
			{
				_savedCoords = new HashSet<Vector2i>();
				Vector2i? mapSize = _nbtFileService.ChunkProcessor.GetMapSize();
				// With no map size, the set stays empty and every requested chunk is generated.
				if (!mapSize.HasValue) return;
				for (int i = 0; i <= mapSize.Value.X; i++)
				{
					for (int z = 0; z <= mapSize.Value.Z; z++)
					{
						_savedCoords.Add(new Vector2i(i, z));
					}
				}
			}
			else
			{
				// Other map types take their saved set from the stored list for that type.
				_savedCoords = _nbtFileService.SavedChunks.Load(mapType);
			}
		}

		private void OnChunksGenerate(List<Vector2i> newCoords)
		{
			if (ChunksGenerate != null)
			{
				ChunksGenerate(newCoords);
			}
		}
	}
}
