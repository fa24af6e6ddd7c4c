/*
 * Block action that replaces the clicked block with a block type chosen only from the held item's
 * id, and keeps the block's metadata. A matched item is damaged by ItemDamage and its slot is
 * reported to the client. The block is then written and ticked, and the clicked chunk is returned
 * as changed. An unmatched item returns false with no changes.
 */
using System.Collections.Generic;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Model.Map.Item;
using Planet.Model.Singleplayer.Entity.Player;
using Planet.Service.Map;
using Planet.Service.Network;
using Planet.Service.SinglePlayer;
using Planet.Service.SinglePlayer.CheckNeighborService;
using Planet.Tools.Map;
using protocol;

namespace Planet.Service.Singleplayer.ActionProcessor.ApplyToBlock
{
	internal class ApplyToolsToGround : ApplyToBlock
	{
		private const short ItemDamage = 1;

		public ApplyToolsToGround(ISingleplayerPutBlockService putBlockService, ISingleplayerPlayerHolder singleplayerPlayerHolder, IMap map, IProcessEventService processEventService,
			IItemStackFactory itemStackFactory, IBlocksProcessService blocksProcessService)
			: base(putBlockService, singleplayerPlayerHolder, map, processEventService, itemStackFactory, blocksProcessService) {}

		public override bool TryApply(BlockData blockData, Vector3i localPos, Vector2i chunkPosition,
			out List<Vector2i> changedChunks)
		{
			changedChunks = new List<Vector2i>();
			var itemStack = SingleplayerPlayer.SingleplayerInventory.CurrentItem;
			// The clicked block's id is not consulted, so any block is converted when the held
			// item maps to a non-zero type.
			var blockType = GetBlockType(itemStack.Item.Id);
			if (blockType != 0)
			{
				itemStack.DamageItem(ItemDamage);
				var needToRemove = itemStack.NeedToRemove;
				ProcessEventService.ProcessInventoryUpdatedEvent(
					new List<int> {SingleplayerPlayer.SingleplayerInventory.CurrentInventorySlot},
					new List<pItemStack> {EventServiceFactory.CreatePItemStack(itemStack)}, needToRemove);

				var pos = Chunk.ToWorldPosition(chunkPosition, localPos);
				BlocksProcessService.PutBlockData(blockType, blockData.Metadata, pos, false, false);
				PutBlockService.AddBlockWithTick(pos);
				changedChunks.Add(chunkPosition);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Maps item ids to block types, where 0 means the item has no effect; for example, item
		/// 291 yields 60 and item 269 yields 208.
		/// </summary>
		private byte GetBlockType(short itemId)
		{
			switch (itemId)
			{
				case 256:
				case 269:
				case 273:
				case 277:
				case 284:
				return 208;
				case 290:
				case 291:
				case 292:
				case 293:
				case 294:
				return 60;
				default:
				return 0;
			}
		}
	}
}
