/*
 * A food item that also places a block. BlockId reports the block id given at construction. Use
 * first checks the face. It then takes the metadata from the player's facing or the hit side,
 * together with the stack's damage. It refuses when the block's collision box would overlap the
 * player, and otherwise writes the held block at position.
 */
using Planet.Enums;
using Planet.Model.Map.Block;
using Planet.Service.Map;
using Planet.Tools.Map;

namespace Planet.Model.Map.Item.Data
{
    public class ItemSeedFood : ItemFood
    {
        private readonly short _blockId;

        /// <summary>
        /// Always passes false for isWolfFavoriteMeat.
        /// </summary>
        public ItemSeedFood(short id, short blockId) : base(id, false)
        {
            _blockId = blockId;
        }

        public override bool Use(ItemStack itemStack, Block.Block blockInHand, CardinalDirections side, Vector3i hitPosition, Vector3i position,
            IMap map, IBlockDataFactory blockDataFactory, Controller.Entity.IPlayerController playerController, IBlocksProcessService blocksProcessService, IBlockSet blockSet)
        {
            if (!blockInHand.CanBePlaced(map, side, hitPosition))
            {
                return false;
            }

            // ItemDamage is cast to byte, so values above 255 wrap. For example, 256 becomes 0.
            BlockMetadata blockItemMetaData = blockInHand.GetMetadata(blockInHand.IsPlacedRelativePlayer() ? playerController.GetPlayerDirection() : side, map, hitPosition, (byte)itemStack.ItemDamage);
            BlockData blockData = blockDataFactory.CreateBlockData(blockInHand, 0);

            AABB blockBoundingBox = blockInHand.GetCollisionBoundingBox(blockData, position.X, position.Y, position.Z, map);

            if (playerController.BoundingBoxIntersectWith(blockBoundingBox))
            {
                return false;
            }

            // Only the low data part of the computed metadata is stored.
            blockData.Data = blockItemMetaData.DataLo;
            blocksProcessService.PutBlockData(blockInHand.Id, blockData.Data, position, true, true);
            return true;
        }

        public override short BlockId
        {
            get { return _blockId; }
        }
    }
}
