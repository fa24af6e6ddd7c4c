/*
 * A stair block item. After the face and player-overlap checks, it places the held block at
 * position. It stores as data either the stack's subtype or the orientation computed from the
 * player's facing or the hit side, and ORs in 4 when the bottom side was hit. It reports the
 * Stairs block type and category.
 */
using Planet.Enums;
using Planet.Model.Map.Block;
using Planet.Model.Map;
using Planet.Service.Map;
using Planet.Tools.Map;
using Vector3 = UnityEngine.Vector3;

namespace Planet.Model.Map.Item.Data
{
    public class ItemStairs : ItemBlock
    {
        public ItemStairs(byte id, IBlockSet blockSet) : base(id, blockSet)
        {
        }

        /// <summary>
        /// Returns the same value as Item's default offset.
        /// </summary>
        public override Vector3 DroppableItemOffset
        {
            get
            {
                return new Vector3(0f, 0.9f, 0f);
            }
        }

        public override bool Use(ItemStack itemStack, Block.Block blockInHand, CardinalDirections side, Vector3i hitPosition, Vector3i position,
            IMap map, IBlockDataFactory blockDataFactory, Controller.Entity.IPlayerController playerController, IBlocksProcessService blocksProcessService,
            IBlockSet blockSet)
        {
            if (!blockInHand.CanBePlaced(map, side, hitPosition))
            {
                return false;
            }

            // Unlike the seed items, this call does not pass the stack's damage to GetMetadata.
            BlockMetadata blockItemMetaData = blockInHand.GetMetadata(blockInHand.IsPlacedRelativePlayer() ? playerController.GetPlayerDirection() : side, map, hitPosition);

            BlockData blockData = blockDataFactory.CreateBlockData(blockInHand, 0);

            AABB blockBoundingBox = blockInHand.GetCollisionBoundingBox(blockData, position.X, position.Y, position.Z, map);

            if (playerController.BoundingBoxIntersectWith(blockBoundingBox))
            {
                return false;
            }

            // A stack of an item with several subtypes stores ItemDamage; any other stack stores
            // the orientation from GetMetadata.
            blockData.Data = (byte)(itemStack.HasSubtypes ? itemStack.ItemDamage : blockItemMetaData.DataLo);
            if (side == CardinalDirections.Bottom)
            {
                // Example: data 2 placed from the bottom side becomes 6.
                blockData.Data |= 4;
            }
            blocksProcessService.PutBlockData(blockInHand.Id, blockData.Data, position, true, true);

            return true;
        }

        public override BlockType BlockType
        {
            get
            {
                return BlockType.Stairs;
            }
        }

        public override ItemCategory ItemCategory
        {
            get { return ItemCategory.Stairs; }
        }
    }
}
