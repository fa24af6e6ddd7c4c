/*
 * Exchange store entry that also carries an inventory item, with the item's type and metadata
 * narrowed to short from the server record. Purchased returns false whatever the base class
 * tracks.
 */
using protocol;
using Planet.Enums.Store;
using Planet.Model.Map.Item;

namespace Planet.Model.Store
{
    internal class QuantitativeExchangeStoreItem : ExchangeStoreItem, IQuantitativeExchangeStoreItem
    {
        public QuantitativeExchangeStoreItem(pOldProduct exchange, string name, Item item)
            : base(exchange, name, false)
        {
            InventoryItemType = (short) exchange.item.type;
            MetaData = (short) exchange.item.metadata;
            Item = item;
        }

        public override bool Purchased
        {
            get { return false; }
        }

        public short InventoryItemType { get; private set; }

        public Item Item { get; private set; }

        public short MetaData { get; private set; }
    }
}
