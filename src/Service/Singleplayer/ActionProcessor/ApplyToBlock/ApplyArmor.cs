/*
 * Dyes or clears a held leather armor piece in the cauldron (block id 118, whose tile entity is a
 * SingleplayerCauldronTileEntity) and lowers the cauldron level by one. TryApply checks the held
 * item and block, then either mixes the cauldron color with the armor's or resets it. It then
 * writes the lower level through ChangeBlock and swaps the held item for a recolored copy through
 * ChangeInventory. The block change and the true result happen whether or not the inventory swap
 * goes through.
 */
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Model.Map.Item;
using Planet.Model.Map.Item.Data;
using Planet.Model.Singleplayer.Entity.Player;
using Planet.Model.Singleplayer.TileEntity;
using Planet.Service.Map;
using Planet.Service.Network;
using Planet.Service.SinglePlayer;
using Planet.Tools.Map;
using System.Collections.Generic;

namespace Planet.Service.Singleplayer.ActionProcessor.ApplyToBlock
{
    /// <summary>
    /// This class applies leather armor to the cauldron with water.
    ///  </summary>
	class ApplyArmor : ApplyToBlock
	{
        private readonly ITileEntityService _tileEntityService;

        public ApplyArmor(ISingleplayerPutBlockService putBlockService,
                          ISingleplayerPlayerHolder singleplayerPlayerHolder,
                          IMap map,
                          IProcessEventService processEventService,
                          IItemStackFactory itemStackFactory,
                          IBlocksProcessService blocksProcessService, 
                          ITileEntityService tileEntityService)
            : base(putBlockService, singleplayerPlayerHolder, map, processEventService, itemStackFactory, blocksProcessService)
        {
            _tileEntityService = tileEntityService;
        }

        public override bool TryApply(BlockData blockData, Vector3i localPos, Vector2i chunkPosition, out List<Vector2i> changedChunks)
		{
			var result = false;
		    var currentItem = SingleplayerPlayer.SingleplayerInventory.CurrentItem;
            changedChunks = new List<Vector2i>();

            var itemArmor = currentItem.Item as ItemArmor;
            if (itemArmor != null 
                && itemArmor.Material == ArmorMaterial.Leather
                && blockData.Id == 118
                && blockData.Metadata > 0) //only with water for this moment
            {
                // The cast expects the tile entity at this position to be a cauldron one; it runs
                // only after the id 118 check above has passed.
                var cauldronTileEntity = (SingleplayerCauldronTileEntity) _tileEntityService.Get(chunkPosition, localPos);
                // Read before ResetColor below, so when the last level is used up the armor still
                // gets the color the cauldron held.
                var color = cauldronTileEntity.RGB; //used for clear apply
                // Example: level 3 becomes 2 and the colors are mixed; level 1 becomes 0, which
                // takes the reset branch.
                var metadata = blockData.Metadata - 1; //changing deep of water in cauldron
                if (metadata == 0)
                {
                    cauldronTileEntity.ResetColor();
                }
                else
                {
                    //changing color apply
                    color = cauldronTileEntity.ColorMix(currentItem.RGB);
                }
                
                // Writes the new level as metadata and registers a block tick; the chunk goes back
                // to the caller in changedChunks.
                ChangeBlock(localPos, chunkPosition, 118, metadata);
                changedChunks.Add(chunkPosition);
                // The new armor stack keeps the item id and ItemDamage but carries the chosen
                // color.
                ChangeInventory(currentItem.Item.Id, currentItem.ItemDamage, color);
                result = true;
            }

            return result;
		}

        private void ChangeBlock(Vector3i localPos, Vector2i chunkPosition, byte newBlockId, int metadata = 0)
        {
            var worldPosition = Chunk.ToWorldPosition(chunkPosition, localPos);
            BlocksProcessService.PutBlockData(newBlockId, (byte)metadata, worldPosition, false, true);
            PutBlockService.AddBlockWithTick(worldPosition);
        }

        /// <summary>
        /// Swaps one held item for a one-item stack with the given id, damage and color. The swap
        /// runs only if FirstAvailableStackIndex finds an index for the new stack or the held stack
        /// has exactly one item; otherwise the inventory is left as is. After a swap, every
        /// MainInventory slot is sent as its own update event.
        /// </summary>
        private void ChangeInventory(int blockId, int metadata = 0, int rgb = 0)
        {
            var inventory = SingleplayerPlayer.SingleplayerInventory;
            var currentItem = inventory.CurrentItem;
            var targetItem = ItemStackFactory.CreateItemStack((int) blockId, 1, metadata, rgb);

            if (inventory.FirstAvailableStackIndex(targetItem) != -1 || currentItem.StackSize == 1)
            {
                inventory.DecreaseCurrentItemCount(1);
                inventory.AddItemStack(targetItem, 1);

                for (var i = 0; i < inventory.MainInventory.Length; i++)
                {
                    var item = inventory.MainInventory[i];
                    ProcessEventService.ProcessInventoryUpdatedEvent(new List<int> { i }, new List<protocol.pItemStack> { EventServiceFactory.CreatePItemStack(item) }, false);
                }
            }
        }
    }
}
