/*
 * A sword tool with base damage 4 that harvests only id 30. It breaks id 30 at 15, and Plants,
 * Vines, Coral or Leaves at 1.5. It wears out by 2 per broken block with nonzero hardness and by 1
 * per entity hit, the reverse of ItemTool.
 */
using Planet.Model.Map.Block;
using Planet.Model.Map.Block.Material;

namespace Planet.Model.Map.Item.Data
{
    public class ItemSword : ItemWeapon
    {
        public ItemSword(short id, ToolMaterial toolMaterial) : base(id, 4, toolMaterial)
        {
        }

        public override bool CanHarvestBlock(Block.Block block)
        {
            return block.Id == 30;
        }

        public override float GetStrengthVsBlock(Block.Block block)
        {
            if (block.Id == 30)
            {
                return 15f;
            }
            BlockMaterial blockMaterial = block.Material;
            // Every other material gets 1, regardless of the tool material's efficiency.
            return blockMaterial != BlockMaterial.Plants && blockMaterial != BlockMaterial.Vines && blockMaterial != BlockMaterial.Coral && blockMaterial != BlockMaterial.Leaves ? 1f : 1.5f;
        }

        public override bool OnBlockDestroyed(IMap map, ItemStack itemStack, byte id)
        {
            // Blocks whose hardness is within 1e-6 of zero cost no durability.
            if (!UnityEngine.MathU.Approximately(map.GetBlock(id).BlockHardness, 0f, 1e-6f))
            {
                itemStack.DamageItem(2);
            }
            return true;
        }

        public override bool HitEntity(ItemStack itemStack)
        {
            itemStack.DamageItem(1);
            return true;
        }
    }
}
