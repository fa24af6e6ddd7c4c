/*
 * Places a bed as two blocks, one at the use position and a second one step further in the
 * player's facing direction. Both cells must accept the block, and the first block's collision box
 * must not overlap the player, before either block is written. The two halves take the low and
 * high parts of the block's metadata.
 */
using Planet.Controller.Entity;
using Planet.Enums;
using Planet.Model.Map.Block;
using Planet.Service.Map;
using Planet.Tools.Map;

namespace Planet.Model.Map.Item.Data
{
    public class ItemBed : Item
    {
        public ItemBed(short id) : base(id)
        {
            // Beds don't stack.
            MaxStackSize = 1;
        }

        public override short BlockId
        {
            get { return 26; }
        }

        public override bool Use(ItemStack itemStack, Block.Block blockInHand, CardinalDirections side, Vector3i hitPosition,
            Vector3i position, IMap map, IBlockDataFactory blockDataFactory, IPlayerController playerController, IBlocksProcessService blocksProcessService, IBlockSet blockSet)
        {
            CardinalDirections player = playerController.GetPlayerDirection();
            // Casting the facing direction to Vector3i gives the offset of the second half from
            // the first.
            if(!blockInHand.CanBePlaced(map, side, hitPosition) || !blockInHand.CanBePlaced(map, side, hitPosition + (Vector3i)player))
            {
                return false;
            }
            BlockMetadata bedMetaData = blockInHand.GetMetadata(player, map, hitPosition, (byte) itemStack.ItemDamage);
            BlockData blockData = blockDataFactory.CreateBlockData(blockInHand, 0);
            blockData.Data = bedMetaData.DataLo;
            // Only the first half's box, at position, is tested against the player.
            AABB boundingBox = blockInHand.GetCollisionBoundingBox(blockData, position.X, position.Y, position.Z, map);
            if (playerController.BoundingBoxIntersectWith(boundingBox))
            {
                return false;
            }

            // The same blockData is reused: its Data switches from DataLo to DataHi between the
            // two writes, and only the first write sets both flags.
            blocksProcessService.PutBlockData((byte)BlockId, blockData.Data, position, true, true);
            blockData.Data = bedMetaData.DataHi;
            blocksProcessService.PutBlockData((byte)BlockId, blockData.Data, position + (Vector3i)player, false, false);
            return true;
        }
    }
}
