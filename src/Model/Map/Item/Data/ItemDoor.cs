/*
 * Turns door items into two stacked blocks: BlockId maps specific item ids to block ids, and Use
 * places a lower block at position and an upper block one above, each taking its own part of the
 * computed metadata.
 */
using Planet.Controller.Entity;
using Planet.Enums;
using Planet.Model.Map.Block;
using Planet.Service.Map;
using Planet.Tools.Map;

namespace Planet.Model.Map.Item.Data
{
    public class ItemDoor : Item
    {
        public ItemDoor(short id) : base(id)
        {
        }

        public override short BlockId
        {
            get
            {
                // Item 330 maps to block 71 and items 427 to 429 to blocks 193 to 195; any other
                // id yields 64.
                switch (Id)
                {
                    case 330:
                        return 71;
                    case 427:
                        return 193;
                    case 428:
                        return 194;
                    case 429:
                        return 195;
                    default:
                        return 64;
                }
            }
        }

        public override bool Use(ItemStack itemStack, Block.Block blockInHand, CardinalDirections side, Vector3i hitPosition, Vector3i position, IMap map, IBlockDataFactory blockDataFactory,
                                 IPlayerController playerController, IBlocksProcessService blocksProcessService, IBlockSet blockSet)
        {
            if (!blockInHand.CanBePlaced(map, side, hitPosition))
            {
                return false;
            }
            // Orientation always follows the player's direction, and no item damage is passed.
            var metadata = blockInHand.GetMetadata(playerController.GetPlayerDirection(), map, hitPosition);

            var blockData = blockDataFactory.CreateBlockData(blockInHand, 0);

            // The box is passed through AddCoord with a Y of 1, since the door also fills the
            // block above position.
            var blockBoundingBox = blockInHand.GetCollisionBoundingBox(blockData, position.X, position.Y, position.Z, map).AddCoord(0.0f, 1.0f, 0.0f);
            if (playerController.BoundingBoxIntersectWith(blockBoundingBox))
            {
                return false;
            }
            // Data is assigned only after the collision check, so the box was built from the
            // factory's fresh data.
            blockData.Data = metadata.DataLo;
            blocksProcessService.PutBlockData(blockInHand.Id, blockData.Data, position);

            var hiPosition = new Vector3i(position.X, position.Y + 1, position.Z);
            blockData.Data = metadata.DataHi;
            blocksProcessService.PutBlockData(blockInHand.Id, blockData.Data, hiPosition, false, false);
            return true;
        }

        public override ItemCategory ItemCategory
        {
            get { return ItemCategory.Doors; }
        }
    }
}
