/*
 * Plain stone-material block whose behaviour all comes from Block.
 */
namespace Planet.Model.Map.Block.Data
{
    public class RedstoneOreBlock : Block
    {
		public RedstoneOreBlock(byte id, bool glowing)
			: base(id, Model.Map.Block.Material.BlockMaterial.Stone)
		{
        }
    }
}
