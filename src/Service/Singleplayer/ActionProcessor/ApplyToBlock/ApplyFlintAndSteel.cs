/*
 * Block action that fires when a block with id 46 is clicked while the held item has id 259. It
 * wears the held item by one and reports that slot to the client. It then clears the block, ticks
 * the position and spawns an activated TNT entity on it. The base class supplies the player,
 * put-block, block-process and event services, and only the physics service is kept here. Any
 * other block or item leaves the world untouched and returns false with an empty chunk list.
 */
using System.Collections.Generic;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Model.Map.Item;
using Planet.Model.Singleplayer.Entity.Player;
using Planet.Service.Map;
using Planet.Service.Network;
using Planet.Service.SinglePlayer;
using Planet.Service.Singleplayer.Physics;
using Planet.Tools.Map;
using protocol;
using UnityEngine;

namespace Planet.Service.Singleplayer.ActionProcessor.ApplyToBlock
{
	internal class ApplyFlintAndSteel : ApplyToBlock
	{
		private readonly IEntityPhysicsService _entityPhysicsService;

		public ApplyFlintAndSteel(ISingleplayerPutBlockService putBlockService,
			ISingleplayerPlayerHolder singleplayerPlayerHolder, IMap map, IProcessEventService processEventService,
			IItemStackFactory itemStackFactory, IEntityPhysicsService entityPhysicsService, IBlocksProcessService blocksProcessService)
			: base(
				putBlockService, singleplayerPlayerHolder, map, processEventService, itemStackFactory, blocksProcessService)
		{
			_entityPhysicsService = entityPhysicsService;
		}

		public override bool TryApply(BlockData blockData, Vector3i localPos, Vector2i chunkPosition,
			out List<Vector2i> changedChunks)
		{
			var isSuccess = false;
			changedChunks = new List<Vector2i>();
			// The block id is tested first, so the held item is read only once the block matches.
			if (blockData.Id == 46 && SingleplayerPlayer.SingleplayerInventory.CurrentItem.Item.Id == 259)
			{
				var itemStack = SingleplayerPlayer.SingleplayerInventory.CurrentItem;
				itemStack.DamageItem(1);
				var needToRemove = itemStack.NeedToRemove;
				ProcessEventService.ProcessInventoryUpdatedEvent(
					new List<int> {SingleplayerPlayer.SingleplayerInventory.CurrentInventorySlot},
					new List<pItemStack> {EventServiceFactory.CreatePItemStack(itemStack)}, needToRemove);
				var position = Chunk.ToWorldPosition(chunkPosition, localPos);
				BlocksProcessService.RemoveBlockData(position, false, true);
				PutBlockService.AddBlockWithTick(position);
				changedChunks.Add(chunkPosition);

				// Offsets by half a block on x and z so the entity spawns at the column centre;
				// for example, block x 10, z -3 gives 10.5, -2.5.
				var spawnPos = (Vector3) position + new Vector3(0.5f, 0f, 0.5f);
				var tnt = _entityPhysicsService.CreateTNT(spawnPos);
				tnt.Activate(true);
				isSuccess = true;
			}
			return isSuccess;
		}
	}
}
