/*
 * Base for per-block behaviour: it holds the block, a drop table and a no-drop flag, and works out
 * what breaking or harvesting yields. Setup is fluent. SetBlock has to come first, because it
 * resets the drop table to one entry for the block's own id; later SetDataDrops calls then replace
 * or add to that table. Subclasses override the virtual hooks to change drops, neighbour reactions
 * or metadata handling.
 */
using System.Collections.Generic;
using System.Linq;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Model.Map.Block.Material;
using Planet.Service.Singleplayer.TickBlocksService;
using Planet.Tools.Map;
using protocol;
using UnityEngine;

namespace Planet.Model.Singleplayer.Map
{
	public class BlockDecorator
	{
		public virtual Planet.Model.Map.Block.Block Block { get; protected set; }

		public virtual byte DamageDropped(byte blockMetaData)
		{
			return blockMetaData;
		}

		public virtual List<pItemStack> HarvestBlock(byte blockMetadata, int itemId)
		{
			List<pItemStack> dropBlocks = GetDropBlocks(blockMetadata);
			return dropBlocks;
		}

		public virtual List<pItemStack> GetDropBlocks(byte blockMetadata)
		{
			var dropItems = new List<pItemStack>();
			if (IsNoDrop)
			{
				return dropItems;
			}
			DropData dropData = this.GetRandomDropData();
			// Metadata is kept only for blocks with more than one sub-block; a single-variant
			// block always drops with metadata 0.
			blockMetadata = (Block.SubBlocksCount > 1 ? blockMetadata : (byte)0);
			AddDropItem(dropItems, dropData, blockMetadata);
			return dropItems;
		}

		public virtual List<pMapEntityType> GetEntityTypes()
		{
			return null;
		}

		public virtual pItemStack GetDropBlocksAfterNeighborChange(IMap map, Vector3i position, Vector3i direction)
		{
			return null;
		}
		
		public virtual void OnPutBlock(Vector3i worldPosition)
		{
		}

		/// <summary>
		/// True only when this decorator's block id is 60 and the Data value at x, y, z is above 0.
		/// </summary>
		public bool IsFertile(IMap map, int x, int y, int z)
		{
			return Block.Id == 60 && map.GetBlockData(x, y, z).Data > 0;
		}

		public BlockDecorator SetBlock(Planet.Model.Map.Block.Block block)
		{
			Block = block;
			this.DropsData = new[] { new DropData((short)block.Id, new int[0]) };
			return this;
		}

		public BlockDecorator SetDataDrops(params DropData[] dataDrops)
		{
			this.DropsData = dataDrops;
			return this;
		}

		/// <summary>
		/// Each call adds one weighted entry. Once any weighted entry exists, GetRandomDropData
		/// ignores DropsData and picks by weight.
		/// </summary>
		public BlockDecorator SetDataDrops(DropData dropData, float weight)
		{
			if (this._weightDropData == null)
			{
				this._weightDropData = new List<KeyValuePair<DropData, float>>();
			}
			this._weightDropData.Add(new KeyValuePair<DropData, float>(dropData, weight));
			return this;
		}

		public BlockDecorator SetNoDrop()
		{
			this.IsNoDrop = true;
			return this;
		}

		protected void AddDropItem(List<pItemStack> list, DropData data, byte metadata = 0)
		{
			// A rolled count of 0 adds nothing, so a drop list can come back empty.
			int randomCount = data.GetRandomCount();
			if (randomCount == 0)
			{
				return;
			}
			// The metadata passes through DamageDropped, which subclasses override to reset it.
			list.Add(EventServiceFactory.CreatePItemStack(data.Id, DamageDropped(metadata), randomCount, 0));
		}

		protected DropData GetRandomDropData()
		{
			if (_weightDropData == null) 
				return Tools.Tools.GetRandomItem(DropsData);
			else
				return GetWeightDropData();
		}

		protected DropData GetWeightDropData()
		{
			float[] weightArray = _weightDropData.Select(k => k.Value).ToArray();
			int index = Tools.Tools.GetIndexByWeight(weightArray);
			DropData data = _weightDropData[index].Key;
			return data;
		}
		
		/// <summary>
		/// A single Random instance is shared by all decorators, including the tick logic in
		/// subclasses.
		/// </summary>
		protected static System.Random Random = new System.Random();

		private List<KeyValuePair<DropData, float>> _weightDropData;
		protected DropData[] DropsData;
		protected bool IsNoDrop;

	}
}
