/*
 * Uses flint and steel, which has 65 durability, on the map: hit block 46 gets the item applied
 * directly; otherwise, if block 51 could be placed against the hit face and position is empty, the
 * item is applied at position. Use always returns true.
 */
using Planet.Controller.Entity;
using Planet.Enums;
using Planet.Model.Map.Block;
using Planet.Service.Map;
using Planet.Tools.Extensions;
using Planet.Tools.Map;

namespace Planet.Model.Map.Item.Data
{
    public class ItemFlintAndSteel : Item
    {
        public ItemFlintAndSteel(short id)
            : base(id)
        {
            MaxDurability = 65;
        }

        public override bool Use(ItemStack itemStack, Block.Block blockInHand, CardinalDirections side, Vector3i hitPosition, Vector3i position, IMap map, IBlockDataFactory blockDataFactory,
                                 IPlayerController playerController, IBlocksProcessService blocksProcessService, IBlockSet blockSet)
        {
            var blockData = map.GetBlockData(position);
            var hitPositionBlockData = map.GetBlockData(hitPosition);
            if (hitPositionBlockData.Id == 46)
            {
                blocksProcessService.ApplyItemToBlock(hitPosition, itemStack.ToPItem(), hitPositionBlockData.ToTDL());
            }
            else
            {
                // Placement is checked with block 51's rules, though the change goes through
                // ApplyItemToBlock at position.
                if (blockSet[51].CanBePlaced(map, side, hitPosition))
                {
                    // Reads the map again rather than reusing blockData, while blockData is still
                    // what is passed on.
                    if (map.GetBlockData(position).IsEmpty)
                    {
                        blocksProcessService.ApplyItemToBlock(position, itemStack.ToPItem(), blockData.ToTDL());
                    }
                }
            }
            return true;
        }
    }
}
