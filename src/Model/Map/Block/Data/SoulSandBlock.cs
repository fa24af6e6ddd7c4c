/*
 * Soul sand block of the sand material, with nothing else overridden.
 */
using Planet.Model.Map.Block.Material;

#pragma warning disable 660,661

namespace Planet.Model.Map.Block.Data
{
    public class SoulSandBlock : Block
    {
        public SoulSandBlock(byte id)
            : base(id, BlockMaterial.Sand)
        {
        }
    }
}
