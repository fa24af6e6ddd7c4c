/*
 * A private chest tile entity, filled from an item stack array by Initialize and then updated one
 * slot at a time.
 */
using Planet.Model.Map.Item;

namespace Planet.Model.Entity.TileEntity
{
    public interface IPrivateChestTileEntity : ITileEntity
    {
        void Initialize(ItemStack[] inventory);

        void UpdateSlot(ItemStack itemStack, int slot);
    }
}
