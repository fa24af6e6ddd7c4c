/*
 * Uses a glass bottle on the map: block 118 with non-zero metadata at the hit position takes
 * priority, otherwise block 8 or 9 with metadata 0 at position gets the item applied. Use returns
 * true in every case, even when nothing changes.
 */
using Planet.Controller.Entity;
using Planet.Enums;
using Planet.Model.Map.Block;
using Planet.Service.Map;
using Planet.Tools.Extensions;
using Planet.Tools.Map;

namespace Planet.Model.Map.Item.Data
{
    public class ItemGlassBottle : Item
    {
        public ItemGlassBottle(short id) : base(id)
        {
        }

        public override bool Use(ItemStack itemStack, Block.Block blockInHand, CardinalDirections side, Vector3i hitPosition, Vector3i position, IMap map, IBlockDataFactory blockDataFactory,
                                 IPlayerController playerController, IBlocksProcessService blocksProcessService, IBlockSet blockSet)
        {
            var blockData = map.GetBlockData(position);
            var hitPositionBlockData = map.GetBlockData(hitPosition);
            // Block 118 with metadata 0 falls through to the check at position.
            if (hitPositionBlockData.Id == 118 && hitPositionBlockData.Metadata != 0)
            {
                blocksProcessService.ApplyItemToBlock(hitPosition, itemStack.ToPItem(), hitPositionBlockData.ToTDL());
                return true;
            }
            // Blocks 8 and 9 with any other metadata are left unchanged.
            if (blockData.Id == 9 || blockData.Id == 8)
            {
                if (blockData.Metadata == 0)
                {
                    blocksProcessService.ApplyItemToBlock(position, itemStack.ToPItem(), blockData.ToTDL());
                }
            }
            return true;
        }
    }
}
