/*
 * A shovel tool. It harvests ids 80 and 78 and any block with Dirt or Sand material, and breaks
 * ids in a fixed set at the material's efficiency. On use, it hands a block with id 2 that has
 * empty space above it to the block process service, which applies the item.
 */
using Planet.Model.Atlas;
using Planet.Enums;
using Planet.Model.Map.Block;
using Planet.Model.Map.Block.Material;
using Planet.Service.Map;
using Planet.Tools.Map;
using System.Collections.Generic;
using Planet.Model.Map.Item;
using Planet.Tools.Extensions;

namespace Planet.Model.Map.Item.Data
{
    public class ItemShovel: ItemWeapon
    {
        /// <summary>
        /// These ids affect only break speed; CanHarvestBlock decides harvesting on its own. For
        /// example, id 82 breaks quickly but is harvested only if its material is Dirt or Sand.
        /// </summary>
        private static readonly HashSet<byte> BlocksEffectiveAgainst = new HashSet<byte>
        {
            82,
            3,
            60,
            2,
            13,
            110,
            12,
            80,
            78,
            88,
            208
        };

		/// <summary>
		/// Base damage of 1 plus the material's DamageVsEntity.
		/// </summary>
		public ItemShovel(short id, ToolMaterial toolMaterial) : base(id, 1, toolMaterial)
        {
		}

        public override bool CanHarvestBlock(Block.Block block)
        {
            return block.Id == 80 ||
                block.Id == 78 ||
                block.Material == BlockMaterial.Dirt ||
                block.Material == BlockMaterial.Sand;
        }

        public override float GetStrengthVsBlock(Block.Block block)
        {
            // Only the id is checked here; unlike the pickaxe, the material is not consulted.
            return BlocksEffectiveAgainst.Contains(block.Id) ? ToolMaterial.EfficiencyOnProperMaterial : base.GetStrengthVsBlock(block);
        }

        public override bool Use(ItemStack itemStack, Block.Block blockInHand, CardinalDirections side, Vector3i hitPosition, Vector3i position,
            IMap map, IBlockDataFactory blockDataFactory, Controller.Entity.IPlayerController playerController, IBlocksProcessService blocksProcessService,
            IBlockSet blockSet)
        {
            BlockData blockData = map.GetBlockData(hitPosition);

            if (blockData.Id == 2)
            {
                // Only id 2 qualifies, and only when the block at Y + 1 is empty.
                if (map.GetBlockData(new Vector3i(hitPosition.X, hitPosition.Y + 1, hitPosition.Z)).IsEmpty)
                {
                    blocksProcessService.ApplyItemToBlock(hitPosition, itemStack.ToPItem(), blockData.ToTDL());
                }
            }
            // Reports the use as handled on any block, even when nothing was applied.
            return true;
        }
    }
}
