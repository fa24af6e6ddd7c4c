/*
 * A plain block that passes its id and material to the base block and adds nothing.
 */
using Planet.Model.Map.Block.Builder;
using Planet.Model.Map.Block.Material;

namespace Planet.Model.Map.Block.Data
{
    public class BreakableBlock : Block
    {
        public BreakableBlock(byte id, BlockMaterial material) : base(id, material)
        {
        }
    }
}
