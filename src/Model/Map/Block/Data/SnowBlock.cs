/*
 * Snow block of the crafted snow material that blocks no light.
 */
using Planet.Model.Map.Block.Material;

#pragma warning disable 660,661

namespace Planet.Model.Map.Block.Data
{
    public class SnowBlock : Block
    {
        public SnowBlock(byte id)
            : base(id, BlockMaterial.CraftedSnow)
        {
            LightOpacity = 0;
        }
    }
}
