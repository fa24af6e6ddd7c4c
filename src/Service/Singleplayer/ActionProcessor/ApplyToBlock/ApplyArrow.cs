/*
 * Turns held arrows (item 262) into arrows carrying the cauldron's stored potion value and lowers
 * the cauldron level. TryApply first works out how many arrows to convert and what the next level
 * is. It then tests the item, the block and the cauldron state, with ChangeInventory as the last
 * test, so the inventory is only touched when the others pass. Only after ChangeInventory succeeds
 * does ChangeBlock write the new level and tick the block.
 */
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Model.Map.Item;
using Planet.Model.Singleplayer.Entity.Player;
using Planet.Model.Singleplayer.TileEntity;
using Planet.Service.Map;
using Planet.Service.Network;
using Planet.Service.SinglePlayer;
using Planet.Tools.Map;
using System.Collections.Generic;
using UnityEngine;

namespace Planet.Service.Singleplayer.ActionProcessor.ApplyToBlock {
    /// <summary>
    /// This class applies arrows to the cauldron with a potion to make tipped arrows.
    ///  </summary>
    public class ApplyArrow : ApplyToBlock {
        private readonly ITileEntityService _tileEntityService;

        /// <summary>
        /// Upper bound on the arrows converted per use when the cauldron is not at level 3.
        /// </summary>
        private const int CountArrowToPotion = 16;

        public ApplyArrow(ISingleplayerPutBlockService putBlockService,
                          ISingleplayerPlayerHolder singleplayerPlayerHolder,
                          IMap map,
                          IProcessEventService processEventService,
                          IItemStackFactory itemStackFactory,
                          IBlocksProcessService blocksProcessService,
                          ITileEntityService tileEntityService)
            : base(putBlockService, singleplayerPlayerHolder, map, processEventService, itemStackFactory, blocksProcessService) {
            _tileEntityService = tileEntityService;
        }

        public override bool TryApply(BlockData blockData, Vector3i localPos, Vector2i chunkPosition, out List<Vector2i> changedChunks) {
            var result = false;
            var currentItem = SingleplayerPlayer.SingleplayerInventory.CurrentItem;
            changedChunks = new List<Vector2i>();

            // Fetched before any check; it is cast to SingleplayerCauldronTileEntity only inside
            // the condition below, after the id 118 test, because && stops at the first false
            // term.
            var cauldronTileEntity = _tileEntityService.Get(chunkPosition, localPos);

            int size;
            int metadata;
            // Example: level 2 with 40 arrows converts 16 and leaves level 1; level 3 with 40
            // arrows converts all 40 and empties the cauldron to level 0. Level 0 computes -1
            // here, but the Metadata > 0 test below rejects it before use.
            if (blockData.Metadata != 3) {
                size = Mathf.Min(currentItem.StackSize, CountArrowToPotion);
                metadata = blockData.Metadata - 1; //changing deep of water in cauldron
            } else {
                metadata = 0;
                size = currentItem.StackSize;
            }

            // The cauldron tile entity's Metadata becomes the metadata of the new arrow stack.
            if (currentItem.Item.Id == 262 //mean only arrow
                && blockData.Id == 118
                && ((SingleplayerCauldronTileEntity) cauldronTileEntity).Metadata > 0 //mean cauldron has potion
                && blockData.Metadata > 0 //only with water for this moment
                && ChangeInventory(262, (byte) size, ((SingleplayerCauldronTileEntity) cauldronTileEntity).Metadata)) {
                
                ChangeBlock(localPos, chunkPosition, 118, metadata);
                changedChunks.Add(chunkPosition);
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Id 0 removes the block instead of writing one; in both cases a tick is registered at the
        /// position.
        /// </summary>
        private void ChangeBlock(Vector3i localPos, Vector2i chunkPosition, byte newBlockId, int metadata = 0) {
            var worldPosition = Chunk.ToWorldPosition(chunkPosition, localPos);
            if (newBlockId != 0) {
                BlocksProcessService.PutBlockData(newBlockId, (byte) metadata, worldPosition, false, true);
            } else {
                BlocksProcessService.RemoveBlockData(worldPosition, false, true);
            }
            PutBlockService.AddBlockWithTick(worldPosition);
        }

		/// <summary>
		/// Change the players inventory when the arrows are applied to the cauldron.
		/// </summary>
		private bool ChangeInventory(int blockId, byte size, int metadata = 0) {
            // Goes ahead only when FirstAvailableStackIndex finds an index for the new stack or
            // size equals the whole held stack. It then removes size held items, adds the new
            // stack, sends every MainInventory slot as its own event and returns true; otherwise
            // nothing changes and false stops TryApply.
            var result = false;

            var inventory = SingleplayerPlayer.SingleplayerInventory;
            var currentItem = inventory.CurrentItem;
            var targetItem = ItemStackFactory.CreateItemStack(blockId, size, metadata, 0);

            if (inventory.FirstAvailableStackIndex(targetItem) != -1 || size == currentItem.StackSize) {
                inventory.DecreaseCurrentItemCount(size);
                inventory.AddItemStack(targetItem, size);

                for (var i = 0; i < inventory.MainInventory.Length; i++) {
                    var item = inventory.MainInventory[i];
                    ProcessEventService.ProcessInventoryUpdatedEvent(new List<int> {
                        i
                    }, new List<protocol.pItemStack> {
                        EventServiceFactory.CreatePItemStack(item)
                    }, false);
                }

                result = true;
            }

            return result;
        }
    }
}
