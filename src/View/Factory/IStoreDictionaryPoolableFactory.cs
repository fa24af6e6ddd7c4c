using Planet.View.Store.StoreItem;

namespace Planet.View.Factory
{
    /// <summary>
    /// Pooled store item views keyed by item id.
    /// </summary>
    internal interface IStoreDictionaryPoolableFactory : IDictionaryPoolableFactory<long, IStoreItemView>
    {
    }
}
