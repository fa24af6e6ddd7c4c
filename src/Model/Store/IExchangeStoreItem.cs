/*
 * Store item bought by exchange, with cost, key, parent id, settable purchased flag and exchange
 * type.
 */
using Planet.Enums.Store;

namespace Planet.Model.Store
{
    public interface IExchangeStoreItem : IStoreItem
    {
        long Cost { get; }
        string Key { get; }
        long ParentId { get; }
        bool Purchased { get; set; }
        ClientExchangeType Type { get; }
    }
}
