/*
 * Wraps a protocol product as a store exchange item. The public constructor copies type, price,
 * key and parent id from pOldProduct and builds the sprite path from the key. The protected
 * constructor lets subclasses set these properties themselves. PriceString shows Cost, and
 * StoreItemType is always Exchange.
 */
using Planet.Enums.Store;
using protocol;

namespace Planet.Model.Store
{
    class ExchangeStoreItem : StoreItem, IExchangeStoreItem
    {
        public ExchangeStoreItem(pOldProduct exchange, string name, bool purchased)
            : base(exchange.id, name, exchange.revenue_amount)
        {
            Type = (ClientExchangeType) exchange.type;
            Cost = exchange.price;
            Key = exchange.key;
            ParentId = exchange.parent_id;
            Sprite = string.Format("ExchangeItems/{0}", exchange.key);
            Purchased = purchased;
        }

        protected ExchangeStoreItem(int id, string name, long revenueAmount)
            : base(id, name, revenueAmount)
        {
        }

        public long Cost { get; private set; }

        public string Key { get; protected set; }

        public long ParentId { get; protected set; }

        public virtual bool Purchased { get; set; }

        public ClientExchangeType Type { get; protected set; }

        public override string PriceString { get { return Cost.ToString(); } }

        public override StoreItemType StoreItemType
        {
            get
            { return StoreItemType.Exchange; }
        }
    }
}
