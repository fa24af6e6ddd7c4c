/*
 * A wood-material block that keeps all other behaviour of the base block.
 */
using Planet.Model.Map.Block.Builder;
using Planet.Model.Map.Block.Material;

namespace Planet.Model.Map.Block.Data
{
    public class BookshelfBlock : Block
    {
        public BookshelfBlock(byte id) : base(id, BlockMaterial.Wood)
        {
        }
    }
}
