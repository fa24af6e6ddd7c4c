/*
 * Extends a store item with a reward type, a settable image URL and a read-only link.
 */
namespace Planet.Model.Store
{
    using Planet.Enums.Store;

    public interface IRewardStoreItem : IStoreItem
    {
        RewardStoreItemType RewardStoreItemType { get; }

        string ImageUrl { get; set; }

        string Url { get; }
    }
}
