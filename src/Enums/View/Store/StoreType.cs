/*
 * Store sections: exchange, purchase and free coins. None, with value 3, means no section.
 */
namespace Planet.Enums.View.Store
{
    public enum StoreType
    {
        Exchange,
        Purchase,
        FreeCoins,
        None
    }
}
