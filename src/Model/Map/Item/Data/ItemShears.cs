/*
 * A shears tool that harvests ids 30 and 32 and any block with Leaves material. It sets its own
 * durability of 238 instead of taking one from a material.
 */
using Planet.Model.Map.Block.Material;
using Planet.Model.Map.Block;

namespace Planet.Model.Map.Item.Data
{
    public class ItemShears : ItemTool
    {
        public ItemShears(short id) : base(id, 1, ToolMaterial.Custom)
        {
            MaxDurability = 238;
        }
        
        public override bool CanHarvestBlock(Block.Block block)
        {
            return block.Id == 30 || block.Id == 32 || block.Material == BlockMaterial.Leaves;
        }

        public override float GetStrengthVsBlock(Block.Block block)
        {
            // Example: ids 30 and 32 and Leaves break at 15, id 35 at 5, and everything else at
            // ItemTool's 1.
            return block.Id == 30 || block.Material == BlockMaterial.Leaves || block.Id == 32 ? 15f : block.Id == 35 ? 5f : base.GetStrengthVsBlock(block);
        }
    }
}
