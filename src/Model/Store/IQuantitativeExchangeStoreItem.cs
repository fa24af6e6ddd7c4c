/*
 * Internal exchange item that names its inventory item type, item and metadata.
 */
using Planet.Model.Map.Item;

namespace Planet.Model.Store
{
    internal interface IQuantitativeExchangeStoreItem : IExchangeStoreItem
    {
        short InventoryItemType { get; }
        Item Item { get; }
        short MetaData { get; }
    }
}
