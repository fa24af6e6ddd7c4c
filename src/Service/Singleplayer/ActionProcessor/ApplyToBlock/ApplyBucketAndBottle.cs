/*
 * Handles the held item ids 325, 326, 327, 374 and 373 against the targeted block, mostly around
 * the cauldron (id 118, whose tile entity is a SingleplayerCauldronTileEntity). Each branch first
 * swaps one held item for another through ChangeInventory. Only if that swap succeeds does it
 * rewrite the block through ChangeBlock, sometimes dropping an item from the old block. The
 * cauldron tile entity holds a potion value and a color, which the 374 and 373 branches read and
 * change alongside the block's level metadata.
 */
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Model.Map.Item;
using Planet.Model.Map.Item.Data;
using Planet.Model.Singleplayer.Entity.Player;
using Planet.Model.Singleplayer.Map;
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
    /// This class implements interaction with the bucket and bottle.
    /// </summary>
    class ApplyBucketAndBottle : ApplyToBlock
    {
        /// <summary>
        /// Indexed by block id to give what CreateDroppableItemFromBlock drops when a block is
        /// replaced.
        /// </summary>
        private readonly IBlockDecoratorSet _blockSet;
        private readonly ITileEntityService _tileEntityService;

        public ApplyBucketAndBottle(ISingleplayerPutBlockService putBlockService,
                                    ISingleplayerPlayerHolder singleplayerPlayerHolder,
                                    IMap map,
                                    IProcessEventService processEventService,
                                    IItemStackFactory itemStackFactory,
                                    IBlocksProcessService blocksProcessService,
                                    IBlockDecoratorSet blockSet, 
                                    ITileEntityService tileEntityService)
            : base(putBlockService, singleplayerPlayerHolder, map, processEventService, itemStackFactory, blocksProcessService)
        {
            _blockSet = blockSet;
            _tileEntityService = tileEntityService;
        }

        public override bool TryApply(BlockData blockData, Vector3i localPos, Vector2i chunkPosition, out List<Vector2i> changedChunks)
        {
            changedChunks = new List<Vector2i>();
            var result = false;
            var currentItem = SingleplayerPlayer.SingleplayerInventory.CurrentItem;
            // Fetched on every call; it is cast to the cauldron type only in branches that have
            // already checked id 118.
            var tileEntity = _tileEntityService.Get(chunkPosition, localPos);

            // The two id 325 branches return as soon as one succeeds; if neither does, no later
            // branch matches 325 and the method returns false.
            if (currentItem.Item.Id == 325)  //if in hand bucket
            {
                if (blockData.Id == 8 //source of water
                    || blockData.Id == 9
                    || (blockData.Id == 118 && blockData.Metadata == 3))
                {
                    if (ChangeInventory(326, 0))
                    {
                        // A level 3 cauldron stays id 118 with the default metadata 0, so it is
                        // emptied rather than removed; ids 8 and 9 are removed, since id 0 means
                        // removal in ChangeBlock.
                        ChangeBlock(localPos, chunkPosition, blockData.Id == 118 ? (byte)118 : (byte)0);
                        changedChunks.Add(chunkPosition);
                        result = true;
                        return result;
                    }
                }
            }

            if (currentItem.Item.Id == 325)
            {
                if (blockData.Id == 10 || blockData.Id == 11)
                {
                    if (ChangeInventory(327))
                    {
                        ChangeBlock(localPos, chunkPosition, 0);
                        result = true;
                        return result;
                    }
                }
            }

            // Whatever block is targeted is replaced by id 10, after its item is dropped.
            if (currentItem.Item.Id == 327)
            {
                if (ChangeInventory(325)) 
                {
                    PutBlockService.CreateDroppableItemFromBlock(Chunk.ToWorldPosition(chunkPosition, localPos), _blockSet[(int)blockData.Id]);
                    ChangeBlock(localPos, chunkPosition, 10);
                    result = true;
                }
            }

            else if (currentItem.Item.Id == 326)
            {
                // Only an empty cauldron (level 0) is filled, straight to level 3; a non-empty
                // cauldron with 326 held matches neither branch and returns false.
                if (blockData.Id == 118 && blockData.Metadata == 0)
                {
                    if (ChangeInventory(325))
                    {
                        ChangeBlock(localPos, chunkPosition, 118, 3);
                        changedChunks.Add(chunkPosition);
                        result = true;
                    }
                }

                else if (blockData.Id != 118)
                {
                    if (ChangeInventory(325))
                    {
                        PutBlockService.CreateDroppableItemFromBlock(Chunk.ToWorldPosition(chunkPosition, localPos), _blockSet[(int)blockData.Id]);
                        ChangeBlock(localPos, chunkPosition, 8);
                        changedChunks.Add(chunkPosition);
                        result = true;
                    }
                }
            }

            else if (currentItem.Item.Id == 374)
            {
                if (blockData.Id == 118 &&  blockData.Metadata != 0 /*not empty*/)
                {
                    // The new 373 item takes the cauldron tile entity's Metadata as its damage
                    // value.
                    if (ChangeInventory(373, ((SingleplayerCauldronTileEntity)tileEntity).Metadata))
                    {
                        // Example: level 1 drops to 0 and the color is reset; level 3 drops to 2
                        // and keeps its color.
                        var metadata = blockData.Metadata - 1; //changing deep of water in cauldron
                        ChangeBlock(localPos, chunkPosition, 118, metadata);
                        if (metadata == 0)
                        {
                            ((SingleplayerCauldronTileEntity)tileEntity).ResetColor();
                        }
                        changedChunks.Add(chunkPosition);
                        result = true;
                    }
                }

                else if (blockData.Id == 8 || blockData.Id == 9)
                {
                    // For ids 8 and 9 only the item is swapped; the block stays as it is.
                    if (ChangeInventory(373))
                    {
                        result = true;
                    }
                }
            }

            //only for cauldron
            else if (currentItem.Item.Id == 373 
                && blockData.Id == 118) 
            {
                // Filling is allowed when the held damage matches the stored potion value or the
                // cauldron is empty, and only below level 3. The color is blue for damage 0 or an
                // empty cauldron, otherwise the InfoPotionColors entry for the damage.
                if (((SingleplayerCauldronTileEntity)tileEntity).Metadata == currentItem.ItemDamage || blockData.Metadata == 0) //potion should be only one
                {
                    if (blockData.Metadata < 3 && ChangeInventory(374))
                    {
                        var rgb = currentItem.ItemDamage == 0 || blockData.Metadata == 0 ? BlockColors.PackColor(Color.blue) : BlockColors.PackColor(PotionHelper.InfoPotionColors[currentItem.ItemDamage]);
                        ((SingleplayerCauldronTileEntity) tileEntity).ChangeData(currentItem.ItemDamage, rgb);

                        ChangeBlock(localPos, chunkPosition, 118, blockData.Metadata + 1);
                        changedChunks.Add(chunkPosition);
                        result = true;
                    }
                }

                // Runs after the block above and reads the tile entity again, so it sees whatever
                // ChangeData stored there. On a mismatch the cauldron drops to level 0, its color
                // is reset and ChangeInventory(374) is tried; result is true whether or not that
                // swap succeeds.
                if (((SingleplayerCauldronTileEntity)tileEntity).Metadata != currentItem.ItemDamage)
                {
                    ((SingleplayerCauldronTileEntity)tileEntity).ResetColor();
                    ChangeBlock(localPos, chunkPosition, 118);
                    changedChunks.Add(chunkPosition);
                    ChangeInventory(374);
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Id 0 removes the block; any other id is written with the metadata. A tick is registered
        /// in both cases.
        /// </summary>
        private void ChangeBlock(Vector3i localPos, Vector2i chunkPosition, byte newBlockId, int metadata = 0)
        {
            var worldPosition = Chunk.ToWorldPosition(chunkPosition, localPos);
            if (newBlockId != 0)
            {
                BlocksProcessService.PutBlockData(newBlockId, (byte)metadata, worldPosition, false, true);
            }
            else
            {
                BlocksProcessService.RemoveBlockData(worldPosition, false, true);
            }
            PutBlockService.AddBlockWithTick(worldPosition);
        }

        /// <summary>
        /// Swaps one held item for a one-item stack of the given id and metadata. It goes ahead
        /// only when FirstAvailableStackIndex returns an index for the new stack or the held stack
        /// has exactly one item. It then sends every MainInventory slot as its own event and
        /// returns true; otherwise nothing changes and false makes callers skip the block change.
        /// </summary>
        private bool ChangeInventory(int blockId, int metadata = 0)
        {
            var result = false;
            var inventory = SingleplayerPlayer.SingleplayerInventory;
            var currentItem = inventory.CurrentItem;
            var targetItem = ItemStackFactory.CreateItemStack((int) blockId, 1, metadata, 0);

            if (inventory.FirstAvailableStackIndex(targetItem) != -1 || currentItem.StackSize == 1)
            {
                inventory.DecreaseCurrentItemCount(1);
                inventory.AddItemStack(targetItem, 1);

                for (var i = 0; i < inventory.MainInventory.Length; i++)
                {
                    var item = inventory.MainInventory[i];
                    ProcessEventService.ProcessInventoryUpdatedEvent(new List<int> { i }, new List<protocol.pItemStack> { EventServiceFactory.CreatePItemStack(item) }, false);
                }
                
                result = true;
            }

            return result;
        }
    }
}
