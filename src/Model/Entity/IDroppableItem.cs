/*
 * An item lying on the map, holding an item stack and its item.
 */
using Planet.Model.Map.Item;

namespace Planet.Model.Entity
{
    public interface IDroppableItem : IMapEntity
    {
        ItemStack ItemStack { get; set; }
        Map.Item.Item Item { get; }
    }
}
