/*
 * Represents a store entry tied to a FakePurchaseType rather than to a product. Its id and revenue
 * are both int.MinValue, and PriceString is null, so no price is given. The sprite path comes from
 * the enum name.
 */
using Planet.Enums.Store;

namespace Planet.Model.Store
{
    internal class FakePurchaseStoreItem : StoreItem, IFakePurchaseStoreItem
    {
        public FakePurchaseStoreItem(FakePurchaseType fakePurchaseType, string name)
            : base(int.MinValue, name, int.MinValue)
        {
            FakePurchaseType = fakePurchaseType;
            Sprite = string.Format("PurchaseItems/{0}", fakePurchaseType);
        }

        public FakePurchaseType FakePurchaseType { get; private set; }

        public override string PriceString { get { return null; } }

        public override StoreItemType StoreItemType
        {
            get { return StoreItemType.FakePuchase; }
        }
    }
}
