/*
 * Declares block work for single-player. Droppable items are created from a position and an item
 * id or an ItemStack. Blocks are put by chunk and local position, removed or added by world
 * position with ticks, and checked for falling. Initialize takes the block decorator set.
 */
using Planet.Model.Map.Item;
using Planet.Model.Singleplayer.Entity;
using Planet.Model.Singleplayer.Map;
using Planet.Tools.Map;
using UnityEngine;
using Uniject.Interface;

namespace Planet.Service.SinglePlayer
{
    public interface ISingleplayerPutBlockService : IReleasable
    {
        /// <summary>
        /// stackSize is a byte, so it is at most 255; itemDamage defaults to 0.
        /// </summary>
        ISingleplayerDroppableItem CreateDroppableItem(Vector3 blockPos, int itemId, byte stackSize, int itemDamage = 0);

        ISingleplayerDroppableItem CreateDroppableItem(Vector3 blockPos, ItemStack itemStack);
        
        void CreateDroppableItemFromBlock(Vector3i blockPos, BlockDecorator blockDecorator);
        
        void PutBlock(Vector2i chunkPos, Vector3i localPos, byte itemId);
        
        void CheckFallingBlocks(Vector3i worldPosition);

        /// <summary>
        /// updateNearBlocks defaults to false when omitted.
        /// </summary>
        void RemoveBlockWithTick(Vector3i worldPosition, bool updateNearBlocks = false);

        void AddBlockWithTick(Vector3i worldPosition);

        void Initialize(IBlockDecoratorSet decoratorSet);
    }
}
