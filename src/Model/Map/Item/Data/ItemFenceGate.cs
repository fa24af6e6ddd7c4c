/*
 * Same as the fence item: a byte id widened to short, with IsBlock reset to false.
 */
using Planet.Model.Map.Block;

namespace Planet.Model.Map.Item.Data
{
    public class ItemFenceGate : ItemBlock
    {
        public ItemFenceGate(byte id, IBlockSet blockSet)
            : base(id, blockSet)
        {
            IsBlock = false;
        }
    }
}
