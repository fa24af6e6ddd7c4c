/*
 * Grows crop blocks on random ticks and decides what they drop. The block's metadata is its age. A
 * tick may raise it by one through the blocks process service, up to MaxAge, at a rate set by the
 * light and by the soil and crops around it.
 */
using System;
using System.Collections.Generic;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Service.Environment;
using Planet.Service.Map;
using Planet.Tools.Map;
using protocol;
using UnityEngine;

namespace Planet.Model.Singleplayer.Map
{
	public class CropsBlockDecorator : BlockDecorator, IBlockDynamic
	{
		public CropsBlockDecorator(IMap map, ISunLightService sunLightService, IBlocksProcessService blocksProcessService, IBlockDecoratorSet blockSet)
		{
			_map = map;
			this._sunLightService = sunLightService;
			this._blocksProcessService = blocksProcessService;
			this._blockSet = blockSet;
		}

		/// <summary>
		/// Returns null when growth was not attempted: the light is below 9, the crop is already at
		/// MaxAge, or the 1 in 100 roll failed. Otherwise it returns pos even when the second roll
		/// does not grow the crop. Light is the highest of 0, sky light plus the sun offset, and
		/// block light.
		/// </summary>
		public IEnumerable<Vector3i> UpdateTick(Vector3i pos, bool isSurvival)
		{
			BlockData blockData = _map.GetBlockData(pos);
			float num = Mathf.Max(new float[]
			{
				0f,
				(float)blockData.SkyLight + _sunLightService.CurrentLightLevelOffset,
				(float)blockData.BlockLight
			});
			byte metadata = blockData.Metadata;
			if (num < 9f || (int)metadata == MaxAge || CropsBlockDecorator.Random.Next(0, 100) != 0)
			{
				return null;
			}
			float growRate = GetGrowRate(_map, pos, _blockSet);
			// The growth chance is 1 in floor(25 / growRate) + 1: a rate of 1 gives 1 in 26, and a
			// rate of 10 gives 1 in 3.
			if (CropsBlockDecorator.Random.Next(0, (int)(25f / growRate) + 1) == 0)
			{
				_blocksProcessService.PutBlockData(blockData.Id, (byte)((int)metadata + 1), pos, false, false);
			}
			return new[]
			{
				pos
			};
		}

		protected virtual int MaxAge
		{
			get
			{
				return 7;
			}
		}

		/// <summary>
		/// Starts at 1 and looks at the 3×3 blocks one level below pos. Each adds 1 if it has a
		/// decorator, or 3 if it is fertile, and the eight off-centre blocks count at a quarter.
		/// Example: all nine fertile gives 1 + 3 + 8 × 0.75 = 10.
		/// </summary>
		private float GetGrowRate(IMap map, Vector3i pos, IBlockDecoratorSet blockSet)
		{
			float num = 1f;
			int id = map.GetBlockData(pos.X, pos.Y, pos.Z - 1).Id;
			int id2 = map.GetBlockData(pos.X, pos.Y, pos.Z + 1).Id;
			int id3 = map.GetBlockData(pos.X - 1, pos.Y, pos.Z).Id;
			int id4 = map.GetBlockData(pos.X + 1, pos.Y, pos.Z).Id;
			int id5 = map.GetBlockData(pos.X - 1, pos.Y, pos.Z - 1).Id;
			int id6 = map.GetBlockData(pos.X + 1, pos.Y, pos.Z - 1).Id;
			int id7 = map.GetBlockData(pos.X + 1, pos.Y, pos.Z + 1).Id;
			int id8 = map.GetBlockData(pos.X - 1, pos.Y, pos.Z + 1).Id;
			bool flag = id3 == Block.Id || id4 == Block.Id;
			bool flag2 = id == Block.Id || id2 == Block.Id;
			bool flag3 = id5 == Block.Id || id6 == Block.Id || id7 == Block.Id || id8 == Block.Id;
			for (int i = pos.X - 1; i <= pos.X + 1; i++)
			{
				for (int j = pos.Z - 1; j <= pos.Z + 1; j++)
				{
					int id9 = map.GetBlockData(i, pos.Y - 1, j).Id;
					float num2 = 0f;
					BlockDecorator blockDecorator = blockSet[id9];
					if (blockDecorator != null)
					{
						num2 = 1f;
						if (blockDecorator.IsFertile(map, i, pos.Y - 1, j))
						{
							num2 = 3f;
						}
					}
					if (i != pos.X || j != pos.Z)
					{
						num2 *= 0.25f;
					}
					num += num2;
				}
			}
			// The rate is halved when the same crop sits on a diagonal, or on both the X and the Z
			// axis.
			if (flag3 || (flag && flag2))
			{
				num *= 0.5f;
			}
			return num;
		}

		public override List<pItemStack> GetDropBlocks(byte blockMetadata)
		{
			var list = new List<pItemStack>();
			AddDropItem(list, DropsData[0]);
			// DropsData[0] drops at every age; the other entries drop only when the masked age
			// equals MaxAge.
			if ((blockMetadata & MaxAge) == MaxAge && DropsData.Length > 1)
			{
				for (int i = 1; i < DropsData.Length; i++)
				{
					AddDropItem(list, DropsData[i]);
				}
			}
			return list;
		}

		private readonly IMap _map;

		private readonly ISunLightService _sunLightService;

		private readonly IBlocksProcessService _blocksProcessService;

		private readonly IBlockDecoratorSet _blockSet;
	}
}
