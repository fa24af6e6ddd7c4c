/*
 * Plain stone-material block whose behaviour all comes from Block.
 */
namespace Planet.Model.Map.Block.Data
{
    public class OreBlock : Block
    {
        public OreBlock(byte id)
			: base(id, Planet.Model.Map.Block.Material.BlockMaterial.Stone)
		{
        }
	}
}
