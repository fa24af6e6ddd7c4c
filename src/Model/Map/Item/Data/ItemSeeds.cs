/*
 * A seed item in the Seeds category that places a block. BlockId reports the block id supplied at
 * construction. Use places the held block in the same steps as ItemSeedFood: face check, metadata
 * from the player direction or the hit side, a collision test against the player, and a write at
 * position.
 */
using Planet.Enums;
using Planet.Model.Map.Block;
using Planet.Service.Map;
using Planet.Tools.Map;

namespace Planet.Model.Map.Item.Data
{
    public class ItemSeeds : Item
    {
        private readonly short _blockId;

        public ItemSeeds(short id, short blockId) : base(id)
        {
            _blockId = blockId;
        }

        public override short BlockId
        {
            get { return _blockId; }
        }

        public override ItemCategory ItemCategory
        {
            get { return ItemCategory.Seeds; }
        }

        public override bool Use(ItemStack itemStack, Block.Block blockInHand, CardinalDirections side, Vector3i hitPosition, Vector3i position,
            IMap map, IBlockDataFactory blockDataFactory, Controller.Entity.IPlayerController playerController, IBlocksProcessService blocksProcessService,
            IBlockSet blockSet)
        {
            // An item with id 372 never places anything, whatever the target.
            if (Id == 372)
            {
                return false;
            }
            // A null held block is rejected here, before any method is called on it.
            if (blockInHand == null || !blockInHand.CanBePlaced(map, side, hitPosition))
            {
                return false;
            }

            // For blocks placed relative to the player, the player's facing replaces the clicked
            // side. The stack's ItemDamage is passed as a byte.
            BlockMetadata blockItemMetaData = blockInHand.GetMetadata(blockInHand.IsPlacedRelativePlayer() ? playerController.GetPlayerDirection() : side, map, hitPosition, (byte)itemStack.ItemDamage);
                    
            BlockData blockData = blockDataFactory.CreateBlockData(blockInHand, 0);

            AABB blockBoundingBox = blockInHand.GetCollisionBoundingBox(blockData, position.X, position.Y, position.Z, map);

            // Placement is refused when the new block's collision box would overlap the player, so
            // nothing is written.
            if (playerController.BoundingBoxIntersectWith(blockBoundingBox))
            {
                return false;
            }

            blockData.Data = blockItemMetaData.DataLo;
            // The block goes at position, not at hitPosition.
            blocksProcessService.PutBlockData(blockInHand.Id, blockData.Data, position, true, true);

            return true;
        }
    }
}
