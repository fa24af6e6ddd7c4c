/*
 * Runs the base put-block handling and then queues the survival consequences on the main thread.
 * Breaking, where the item id is AIR, releases any mobs in the block, drops harvested items and
 * tile-entity contents, then wears the held tool. Placing uses up a block from the held stack, or
 * adds one damage to a held item that is not a block. The block data is read now, outside the
 * queued task, and captured by it. The task does nothing if Initialized is false when it runs.
 */
using Planet.Controller;
using Planet.Enums;
using Planet.Enums.Thread;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Model.Map.Item;
using Planet.Model.Singleplayer.Entity;
using Planet.Model.Singleplayer.Entity.Player;
using Planet.Model.Singleplayer.Inventory;
using Planet.Model.Singleplayer.Map;
using Planet.Model.Singleplayer.TileEntity;
using Planet.Service.Network;
using Planet.Service.Singleplayer.Physics;
using Planet.Service.SinglePlayer;
using Planet.Service.SinglePlayer.CheckNeighborService;
using Planet.Tools.Map;
using protocol;
using System.Collections.Generic;
using UnityEngine;

namespace Planet.Service.Singleplayer.ActionProcessor
{
	public class SurvivalPutBlockProcess : CreativePutBlockProcess
	{
		private readonly ISingleplayerPlayer _singleplayerPlayer;
		private readonly IBlockDecoratorSet _blockSet;
		private readonly IItemStackFactory _itemStackFactory;
		private readonly ITileEntityService _tileEntityService;
		private readonly ISingleplayerEntityFactory _singleplayerEntityFactory;
		private readonly IEntityPhysicsService _entityPhysicsService;
		/// <summary>
		/// Centres spawned mobs in their block cell, for example world (10,64,-3) becomes
		/// (10.5,64.5,-2.5).
		/// </summary>
		private readonly Vector3 _mapEntityOffset = new Vector3(0.5f, 0.5f, 0.5f);

		public SurvivalPutBlockProcess(
				ISingleplayerPlayerHolder singleplayerPlayerHolder,
				IProcessEventService processEventService,
				ISingleplayerPutBlockService putBlockService,
				IBlockDecoratorSet blockSet,
				IItemStackFactory itemStackFactory,
				IMap map,
				IThreadController threadController,
				ICheckNeighborService checkNeighborService,
				ITileEntityService tileEntityService,
				ISingleplayerEntityFactory singleplayerEntityFactory,
				IEntityPhysicsService entityPhysicsService
		) : base(processEventService, putBlockService, map, threadController, checkNeighborService)
		{
			_blockSet = blockSet;
			_itemStackFactory = itemStackFactory;
			_tileEntityService = tileEntityService;
			_singleplayerEntityFactory = singleplayerEntityFactory;
			_entityPhysicsService = entityPhysicsService;
			_singleplayerPlayer = singleplayerPlayerHolder.Player;
		}

		protected override void ProcessWithExtractedData(byte itemId, Vector2i chunkPos, Vector3i localPos)
		{
			base.ProcessWithExtractedData(itemId, chunkPos, localPos);

			var worldPosition = Chunk.ToWorldPosition(chunkPos, localPos);
			var blockData = Map.GetBlockData(worldPosition);

			// The task is queued with type RebuildMap, so the inventory and drop work waits for
			// the main thread.
			ThreadController.AddTaskToMainThread(() =>
			{
				if (!Initialized)
				{
					return;
				}
				// An AIR item id means the action removed a block, so the captured blockData
				// describes the block being broken.
				if (itemId == Items.AIR)
				{
					DropEntity(chunkPos, localPos, blockData);
					DamageSelectedItem(blockData.Id);
				}
				else
				{
					UpdateInventoryAfterPutBlock();
				}
			}, false, TaskType.RebuildMap);
		}

		public void DropEntity(Vector2i chunkPos, Vector3i localPos, BlockData blockData)
		{
			Vector3i worldPosition = Chunk.ToWorldPosition(chunkPos, localPos);

			BlockDecorator block = _blockSet[blockData.Id];

			// Each listed mob gets a new id from MapEntityIdGenerator and a random yaw, and is
			// registered with physics whether or not the block drops anything.
			List<pMapEntityType> containedMobs = block.GetEntityTypes();
			if (containedMobs != null)
			{
				foreach (pMapEntityType mobType in containedMobs)
				{
					var mob = (IMob)_singleplayerEntityFactory.CreateEntity(mobType);
					Vector3 mobPosition = new Vector3(worldPosition.X, worldPosition.Y, worldPosition.Z);
					mob.Initialize(MapEntityIdGenerator.NextId, mobPosition + _mapEntityOffset, MathU.RandomAngle(), mobType, true);
					_entityPhysicsService.AddEntity(mob);
				}
			}

			var playerInventory = _singleplayerPlayer.SingleplayerInventory;

			if (playerInventory.CanHarvestBlock(block.Block))
			{
				// With an empty hand the block's plain drop list is used; otherwise HarvestBlock
				// gets the held item id. Each stack's size is cast to byte.
				var dropItems = playerInventory.CurrentItem == null ? block.GetDropBlocks(blockData.Metadata) : block.HarvestBlock(blockData.Metadata, playerInventory.CurrentItem.Item.Id);
				for (int i = 0; i < dropItems.Count; i++)
				{
					PutBlockService.CreateDroppableItem(worldPosition, dropItems[i].item.type, (byte)dropItems[i].size, dropItems[i].item.metadata);
				}
			}

			// Neighbours are notified on every break, even when nothing was harvested.
			CheckNeighborService.NotifyNeighbor(worldPosition);

			ISingleplayerTileEntity tile = _tileEntityService.Get(chunkPos, localPos);
			if (tile != null)
			{
				if (tile.HasInventory)
				{
					Vector3i worldPos = Chunk.ToWorldPosition(chunkPos, localPos);
					foreach (ItemStack item in tile.Inventory)
					{
						if (item != null)
						{
							ISingleplayerDroppableItem droppableItem = PutBlockService.CreateDroppableItem(worldPos, item);
							// Each spilled stack gets a random horizontal push of 0.1 to 0.3 in a
							// random direction between 0 and 360 degrees.
							droppableItem.AddVelocity(Quaternion.Euler(0, Random.Range(0, 360), 0) * (Vector3.forward * Random.Range(0.1F, 0.3F)));
						}
					}
				}

				// The tile entity is removed whether or not it had an inventory.
				_tileEntityService.Remove(chunkPos, localPos);
			}
		}

		private void DamageSelectedItem(byte removedBlockId)
		{
			var playerInventory = _singleplayerPlayer.SingleplayerInventory;
			ItemStack item = playerInventory.CurrentItem;
			
			if (item != null)
			{
				// When OnBlockDestroyed returns false, no inventory event is sent.
				if (!item.OnBlockDestroyed(Map, removedBlockId))
				{
					return;
				}

				// An item marked for removal is reported as an empty stack (id, damage and size
				// all 0), with the removal flag set.
				int itemId = item.NeedToRemove ? 0 : item.Item.Id;
				int itemDamage = item.NeedToRemove ? 0 : item.ItemDamage;
				int stackSize = item.NeedToRemove ? 0 : item.StackSize;

				ProcessEventService.ProcessInventoryUpdatedEvent(
						new List<int> { playerInventory.CurrentInventorySlot }, 
						new List<pItemStack> { EventServiceFactory.CreatePItemStack(itemId, itemDamage, stackSize, 0) }, 
						item.NeedToRemove
				);
			}
		}

		/// <summary>
		/// A held block loses one from its stack, and the slot is cleared when the count reaches 0.
		/// A held non-block item gains one damage and is replaced by a new stack with the same
		/// count, or cleared once damage reaches MaxDurability (for example damage 58 with max 59
		/// gives 59, so the slot is cleared). An empty hand leaves the slot null.
		/// </summary>
		private void UpdateInventoryAfterPutBlock()
		{
			ItemStack item = _singleplayerPlayer.SingleplayerInventory.CurrentItem;
			BlockDecorator blockToPut = item != null ? _blockSet[item.Item.BlockId] : null;
			int stackSize = 0;
			int durability = 0;
			if (blockToPut != null)
			{
				stackSize = item.StackSize - 1;
			}
			else if (item != null)
			{
				stackSize = item.StackSize;
				durability = item.ItemDamage + 1;
			}

			ItemStack[] inventory = _singleplayerPlayer.SingleplayerInventory.MainInventory;
			int currentSlot = _singleplayerPlayer.SingleplayerInventory.CurrentInventorySlot;

			if (blockToPut != null)
			{
				if (stackSize == 0)
				{
					inventory[currentSlot] = null;
				}
				else
				{
					inventory[currentSlot].DecreaseItemCount(1);
				}
			}
			else
			{
				if ((item == null) || (durability >= item.MaxDurability))
				{
					inventory[currentSlot] = null;
				}
				else
				{
					inventory[currentSlot] = _itemStackFactory.CreateItemStack(item.Item.Id, item.StackSize, durability, 0);
				}
			}

			// The slot is re-read because both branches may have replaced or cleared the stack.
			item = inventory[currentSlot];

			var itemId = stackSize > 0 && item != null ? item.Item.Id : 0;
			// For blocks, the damage sent is DamageDropped of the remaining stack's damage. For
			// other items it is the new durability count.
			var itemDamage = blockToPut != null && item != null ? blockToPut.DamageDropped((byte)item.ItemDamage) : durability;
			var size = stackSize > 0 ? stackSize : 0;

			ProcessEventService.ProcessInventoryUpdatedEvent(
					new List<int> { currentSlot },
					new List<pItemStack> { EventServiceFactory.CreatePItemStack(itemId, itemDamage, size, 0) },
					false
			);
		}
	}
}
