/*
 * Store item with a SKU, price, visibility and an int bonus amount set from a float ratio.
 */
namespace Planet.Model.Store
{
    public interface IPurchaseStoreItem : IStoreItem
    {
        int BonusAmount { get; }
        bool IsVisible { get; }
        float Price { get; }
        string Sku { get; }
        void SetBonusAmount(float ratio);
    }
}
