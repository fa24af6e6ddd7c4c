/*
 * A tool item used on blocks. When the hit block has id 3, 2 or 208 and the space directly above
 * it is empty, it passes the hit block and the held stack to the block process service, which
 * applies the item.
 */
using Planet.Enums;
using Planet.Model.Map.Block;
using Planet.Service.Map;
using Planet.Tools.Extensions;
using Planet.Tools.Map;

namespace Planet.Model.Map.Item.Data
{
    public class ItemHoe : ItemWeapon
    {
        /// <summary>
        /// ItemTool adds the base damage of 1 to the material's DamageVsEntity.
        /// </summary>
        public ItemHoe(short id, ToolMaterial toolMaterial) : base(id, 1, toolMaterial)
        {
        }

        public override bool Use(ItemStack itemStack, Block.Block blockInHand, CardinalDirections side, Vector3i hitPosition, Vector3i position,
            IMap map, IBlockDataFactory blockDataFactory, Controller.Entity.IPlayerController playerController, IBlocksProcessService blocksProcessService,
            IBlockSet blockSet)
        {
            BlockData blockData = map.GetBlockData(hitPosition);

            // Checks the block at Y + 1 above the hit position; if that block is not empty,
            // nothing is applied.
            if (map.GetBlockData(new Vector3i(hitPosition.X, hitPosition.Y + 1, hitPosition.Z)).IsEmpty)
            {
                if (blockData.Id == 3 || blockData.Id == 2 || blockData.Id == 208)
                {
                    blocksProcessService.ApplyItemToBlock(hitPosition, itemStack.ToPItem(), blockData.ToTDL());
                }
            }
            // Returns true whether or not anything was applied, so every use is reported as
            // handled.
            return true;
        }
    }
}
