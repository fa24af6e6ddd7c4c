/*
 * Places the cake as a block while keeping it food: it is an ItemFood that stacks to one and
 * reports BlockId from its constructor.
 */
using Planet.Controller.Entity;
using Planet.Enums;
using Planet.Model.Map.Block;
using Planet.Service.Map;
using Planet.Tools.Map;

namespace Planet.Model.Map.Item.Data
{
    public class ItemCake : ItemFood
    {
        private readonly short _blockId;

        public ItemCake(short id, short blockId, bool isWolfFavoriteMeat) : base(id, isWolfFavoriteMeat)
        {
            _blockId = blockId;
            MaxStackSize = 1;
        }

        public override bool Use(ItemStack itemStack, Block.Block blockInHand, CardinalDirections side, Vector3i hitPosition, Vector3i position, IMap map, IBlockDataFactory blockDataFactory,
                                 IPlayerController playerController, IBlocksProcessService blocksProcessService, IBlockSet blockSet)
        {
            if (!blockInHand.CanBePlaced(map, side, hitPosition))
            {
                return false;
            }

            // Player-relative blocks take the player's facing, others the clicked side; the item
            // damage cast to byte selects the variant.
            var metadata = blockInHand.GetMetadata(blockInHand.IsPlacedRelativePlayer() ? playerController.GetPlayerDirection() : side, map, hitPosition, (byte)itemStack.ItemDamage);

            var blockData = blockDataFactory.CreateBlockData(blockInHand, 0);
            // Only DataLo of the metadata is stored in the new block data before its collision box
            // is computed.
            blockData.Data = metadata.DataLo;
            var blockBoundingBox = blockInHand.GetCollisionBoundingBox(blockData, position.X, position.Y, position.Z, map);
            // Returns false without placing when the cake would overlap the player.
            if (playerController.BoundingBoxIntersectWith(blockBoundingBox))
            {
                return false;
            }
            // The block id written comes from blockInHand, not from _blockId.
            blocksProcessService.PutBlockData(blockInHand.Id, blockData.Data, position, true);
            return true;
        }

        public override short BlockId
        {
            get { return _blockId; }
        }
    }
}
