/*
 * Places the brewing stand block when the item is used, and reports BlockId from the constructor
 * argument rather than deriving it.
 */
using Planet.Controller.Entity;
using Planet.Enums;
using Planet.Model.Map.Block;
using Planet.Service.Map;
using Planet.Tools.Map;

namespace Planet.Model.Map.Item.Data
{
    public class ItemBrewingStand : Item
    {
        private readonly short _blockId;

        public ItemBrewingStand(short id, short blockId) : base(id)
        {
            _blockId = blockId;
        }

        public override bool Use(ItemStack itemStack, Block.Block blockInHand, CardinalDirections side, Vector3i hitPosition, Vector3i position, IMap map, IBlockDataFactory blockDataFactory,
                                 IPlayerController playerController, IBlocksProcessService blocksProcessService, IBlockSet blockSet)
        {
            // Fails early if the held block cannot be attached to the hit face.
            if (!blockInHand.CanBePlaced(map, side, hitPosition))
            {
                return false;
            }

            // Facing is the player's direction for player-relative blocks and the clicked side
            // otherwise; damage cast to byte supplies the variant.
            var metadata = blockInHand.GetMetadata(blockInHand.IsPlacedRelativePlayer() ? playerController.GetPlayerDirection() : side, map, hitPosition, (byte)itemStack.ItemDamage);
            var blockData = blockDataFactory.CreateBlockData(blockInHand, 0);
            blockData.Data = metadata.DataLo;
            var blockBoundingBox = blockInHand.GetCollisionBoundingBox(blockData, position.X, position.Y, position.Z, map);
            // Placement is refused when the new block's collision box overlaps the player.
            if (playerController.BoundingBoxIntersectWith(blockBoundingBox))
            {
                return false;
            }
            blocksProcessService.PutBlockData(blockInHand.Id, blockData.Data, position, true);
            return true;
        }

        public override short BlockId
        {
            get { return _blockId; }
        }
    }
}
