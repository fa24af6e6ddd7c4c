/*
 * Places the cauldron block on use and fixes its category to Cauldron, taking BlockId from the
 * constructor rather than deriving it.
 */
using Planet.Controller.Entity;
using Planet.Enums;
using Planet.Model.Map.Block;
using Planet.Service.Map;
using Planet.Tools.Map;

namespace Planet.Model.Map.Item.Data
{
    public class ItemCauldron : Item
    {
        private readonly short _blockId;

        public ItemCauldron(short id, short blockId) : base(id)
        {
            _blockId = blockId;
        }

        public override bool Use(ItemStack itemStack, Block.Block blockInHand, CardinalDirections side, Vector3i hitPosition, Vector3i position, IMap map, IBlockDataFactory blockDataFactory,
                                 IPlayerController playerController, IBlocksProcessService blocksProcessService, IBlockSet blockSet)
        {
            // Returns false when the block cannot be attached at the hit position, leaving the map
            // unchanged.
            if (!blockInHand.CanBePlaced(map, side, hitPosition))
            {
                return false;
            }

            // Orientation comes from the player's direction or the clicked side, depending on
            // IsPlacedRelativePlayer; item damage is truncated to a byte.
            var metadata = blockInHand.GetMetadata(blockInHand.IsPlacedRelativePlayer() ? playerController.GetPlayerDirection() : side, map, hitPosition, (byte)itemStack.ItemDamage);
            var blockData = blockDataFactory.CreateBlockData(blockInHand, 0);
            blockData.Data = metadata.DataLo;
            var blockBoundingBox = blockInHand.GetCollisionBoundingBox(blockData, position.X, position.Y, position.Z, map);
            // The collision box is built from the oriented block data, so the overlap test uses
            // the data that would be placed.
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

        public override ItemCategory ItemCategory
        {
            get { return ItemCategory.Cauldron; }
        }
    }
}
