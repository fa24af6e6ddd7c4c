/*
 * Colors the water in a cauldron (id 118 at a level above 0) with held item 351 and uses up one of
 * it. TryApply stores the new color in the cauldron tile entity, ticks the block without changing
 * its level, and decrements the held stack.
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

namespace Planet.Service.Singleplayer.ActionProcessor.ApplyToBlock
{
	/// <summary>
	/// This class applies the dye to the cauldron with water. 
	/// </summary>
    class ApplyDye : ApplyToBlock
	{
		private readonly ITileEntityService _tileEntityService;

        public ApplyDye(ISingleplayerPutBlockService putBlockService,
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

            if (currentItem.Item.Id == 351 && blockData.Id == 118 && blockData.Metadata > 0) //only dye and cauldron with water for this moment
            {
                // The palette is read in reverse order of damage: damage 0 reads Colors[15] and
                // damage 15 reads Colors[0]. ChangeData then sets the potion value to 0 along with
                // the packed color.
                var rgb = (Color32)BlockColors.Colors[15 - currentItem.ItemDamage];
                var tileEntity = _tileEntityService.Get(chunkPosition, localPos);
                ((SingleplayerCauldronTileEntity)tileEntity).ChangeData(0, BlockColors.PackColor(rgb));

                ChangeBlock(localPos, chunkPosition);
                changedChunks.Add(chunkPosition);
                ChangeInventory(currentItem);
                result = true;
            }

            return result;
		}

        /// <summary>
        /// Only registers a block tick; the block id and level stay unchanged.
        /// </summary>
        private void ChangeBlock(Vector3i localPos, Vector2i chunkPosition)
        {
            var worldPosition = Chunk.ToWorldPosition(chunkPosition, localPos);
            PutBlockService.AddBlockWithTick(worldPosition);
        }

        /// <summary>
        /// Changes the player's inventory when dye is used for cauldron.
        /// </summary>
        private void ChangeInventory(ItemStack currentItem)
        {
            // Decrements the held stack in place and sends an update for the current slot only,
            // with NeedToRemove as the last argument.
            currentItem.DecreaseItemCount(1);
            ProcessEventService.ProcessInventoryUpdatedEvent(new List<int> { SingleplayerPlayer.SingleplayerInventory.CurrentInventorySlot }, new List<protocol.pItemStack> { EventServiceFactory.CreatePItemStack(currentItem) }, currentItem.NeedToRemove);
        }
    }
}
