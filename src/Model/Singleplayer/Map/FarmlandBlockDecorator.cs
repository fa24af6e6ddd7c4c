/*
 * Keeps moisture in the block's metadata and updates it on rare random ticks. Water nearby, or
 * rain, sets it to 7; otherwise it falls by one per update. At 0 the block usually turns into
 * block id 3, unless a plant stands on it.
 */
using System;
using System.Collections.Generic;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Service.Map;
using Planet.Service.Singleplayer.Weather;
using Planet.Tools.Map;
using UnityEngine;

namespace Planet.Model.Singleplayer.Map
{
	public class FarmlandBlockDecorator : BlockDecorator, IBlockDynamic
	{
		public FarmlandBlockDecorator(IMap map, IWeatherService weatherService, IBlocksProcessService blocksProcessService)
		{
			_map = map;
			_weatherService = weatherService;
			_blocksProcessService = blocksProcessService;
		}

		public IEnumerable<Vector3i> UpdateTick(Vector3i pos, bool isSurvival)
		{
			// Only 1 tick in 2000 does anything, and all others return null. A tick that passes
			// this gate returns pos whether or not the block changed.
			if (FarmlandBlockDecorator.Random.Next(0, 2000) != 0)
			{
				return null;
			}
			BlockData blockData = _map.GetBlockData(pos);
			byte metadata = blockData.Metadata;
			Vector3i vector3i = pos + Vector3i.Up;
			Planet.Model.Map.Block.Block block = _map.GetBlock(vector3i.X, vector3i.Y, vector3i.Z);
			if (IsWaterNearby(_map, pos))
			{
				_blocksProcessService.PutBlockData(blockData.Id, 7, pos, false, true);
			}
			else if (metadata > 0)
			{
				_blocksProcessService.PutBlockData(blockData.Id, (byte)(metadata - 1), pos, false, true);
			}
			else if (FarmlandBlockDecorator.Random.Next(0, 200) != 0)
			{
				if (block == null || block.Material != Planet.Model.Map.Block.Material.BlockMaterial.Plants)
				{
					_blocksProcessService.PutBlockData(3, 0, pos, false, true);
				}
			}
			return new[]
			{
				pos
			};
		}

		/// <summary>
		/// Rain counts as water. Otherwise it scans a 9×9 area centred on pos, at pos's level and
		/// one level above, for a block of Water material. The chunk is looked up once per column,
		/// and the local position is stepped up.
		/// </summary>
		private bool IsWaterNearby(IMap map, Vector3i pos)
		{
			if (_weatherService.IsRain)
			{
				return true;
			}
			int x = pos.X;
			int y = pos.Y;
			int z = pos.Z;
			for (int i = x - 4; i <= x + 4; i++)
			{
				for (int j = z - 4; j <= z + 4; j++)
				{
					IChunk chunk = map.GetChunk(Chunk.ToChunkPosition(i, j));
					Vector3i vector3i = Chunk.ToLocalPosition(i, y, j);
					for (int k = y; k <= y + 1; k++)
					{
						Planet.Model.Map.Block.Block block = map.GetBlock((int)chunk.GetBlockData(vector3i).Id);
						if (block != null && block.Material == Planet.Model.Map.Block.Material.BlockMaterial.Water)
						{
							return true;
						}
						vector3i += Vector3i.Up;
					}
				}
			}
			return false;
		}

		private readonly IMap _map;

		private readonly IWeatherService _weatherService;

		private readonly IBlocksProcessService _blocksProcessService;
	}
}
