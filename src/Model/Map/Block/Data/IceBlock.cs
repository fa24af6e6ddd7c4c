/*
 * A breakable block of ice material with a light opacity of 3.
 */
using Planet.Model.Map.Block.Material;

namespace Planet.Model.Map.Block.Data
{
    public class IceBlock : BreakableBlock
    {
        public IceBlock(byte id) : base(id, BlockMaterial.Ice)
        {
            LightOpacity = 3;
        }
    }
}
