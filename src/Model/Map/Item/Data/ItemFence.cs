/*
 * A block item whose constructor takes a byte id and clears IsBlock.
 */
using Planet.Model.Map.Block;

namespace Planet.Model.Map.Item.Data
{
    public class ItemFence : ItemBlock
    {
        public ItemFence(byte id, IBlockSet blockSet)
            : base(id, blockSet)
        {
            IsBlock = false;
        }
    }
}
