/*
 * Builds an ItemStack from an item id. Stack size defaults to 1, and damage and rgb default to 0.
 */
using Uniject.Interface;

namespace Planet.Model.Map.Item
{
    public interface IItemStackFactory : IReleasable
    {
        ItemStack CreateItemStack(int itemId, byte stackSize = 1, int itemDamage = 0, int rgb = 0);
    }
}
