/*
 * Store item tagged with a fake purchase type.
 */
using Planet.Enums.Store;

namespace Planet.Model.Store
{
    public interface IFakePurchaseStoreItem : IStoreItem
    {
        FakePurchaseType FakePurchaseType { get; }
    }
}
