/*
 * Builds an exchange item from a key and a parent id alone, with revenue 0 and Cost left at 0.
 * Purchased is always true, and attempts to change it are ignored.
 */
using Planet.Enums.Store;
using protocol;

namespace Planet.Model.Store
{
    class DefaultExchangeStoreItem : ExchangeStoreItem
    {
        public DefaultExchangeStoreItem(int id, string key, string name, int parentId, ClientExchangeType type) :
            base(id, name, 0)
        {
            Key = key;
            ParentId = parentId;
            Type = type;
            Sprite = string.Format("ExchangeItems/{0}", key);
        }

        public override bool Purchased
        {
            get
            {
                return true;
            }
            set { }
        }
    }
}
