/*
 * Entity carrying an item stack, replaced through SetItemStack. It also holds the source entity
 * id, a creation time and a settable disposal flag.
 */
using Planet.Model.Map.Item;

namespace Planet.Model.Singleplayer.Entity
{
    public interface ISingleplayerDroppableItem : ISingleplayerEntity
    {
        long SourceEntityId { get; set; }
        bool IsBeingDisposed { get; set; }
        ItemStack ItemStack { get; }
        long CreateTime { get; }

        void SetItemStack(ItemStack itemStack);
    }
}
