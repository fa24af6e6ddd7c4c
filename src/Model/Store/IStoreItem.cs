/*
 * Read-only description of a store entry: numeric id, name, display price text, revenue amount,
 * sprite string and store item type.
 */
namespace Planet.Model.Store
{
    using Planet.Enums.Store;

    public interface IStoreItem
    {
        long Id { get; }

        string Name { get; }

        string PriceString { get; }

        long RevenueAmount { get; }

        string Sprite { get; }

        StoreItemType StoreItemType { get; }
    }
}
