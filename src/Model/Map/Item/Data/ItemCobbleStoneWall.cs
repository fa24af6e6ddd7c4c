/*
 * Reuses block item behaviour but clears IsBlock after the base constructor sets it.
 */
using Planet.Model.Map.Block;

namespace Planet.Model.Map.Item.Data
{
    public class ItemCobbleStoneWall : ItemBlock
    {
        public ItemCobbleStoneWall(short id, IBlockSet blockSet)
            : base(id, blockSet)
        {
            IsBlock = false;
        }
    }
}
