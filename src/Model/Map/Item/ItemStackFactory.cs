using System.Collections.Generic;
using Uniject.Interface;

namespace Planet.Model.Map.Item
{
    /// <summary>
    /// Makes stacks of the item set's items, looked up by id.
    /// </summary>
    public class ItemStackFactory : IItemStackFactory
    {
        private readonly IItemSet _itemSet;

        public ItemStackFactory(IItemSet itemSet)
        {
            _itemSet = itemSet;
        }

        public ItemStack CreateItemStack(int itemId, byte stackSize = 1, int itemDamage = 0, int rgb = 0)
        {
            return new ItemStack(_itemSet[itemId], stackSize, (short) itemDamage, rgb);
        }

        public IList<IReleasable> Release()
        {
            return null;
        }
    }
}
