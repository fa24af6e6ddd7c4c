/*
 * Defines a plain clay block with the default Block behaviour.
 */
using Planet.Model.Map.Block.Material;

namespace Planet.Model.Map.Block.Data
{
    public class ClayBlock : Block
    {
        public ClayBlock(byte id) : base(id, BlockMaterial.Clay)
        {
        }
    }
}
