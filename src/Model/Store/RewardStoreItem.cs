/*
 * Store entry for a rewarded activity from the server, linking to its URL and image URL. It has no
 * price, so PriceString is null. The activity type serves as both the item id and the reward type,
 * and the reward type also names the sprite under Reward/.
 */
using Planet.Enums;
using Planet.Enums.Store;
using Planet.Tools;
using protocol;

namespace Planet.Model.Store
{
    internal class RewardStoreItem : StoreItem, IRewardStoreItem
    {
        public RewardStoreItem(pPayableTask rewardedActivity, string name, long revenueAmount)
            : base((int) rewardedActivity.type, name, revenueAmount)
        {
            RewardStoreItemType = (RewardStoreItemType) rewardedActivity.type;
            Sprite = string.Format("Reward/{0}", RewardStoreItemType);
            Url = rewardedActivity.url;
            SLogger.Log(SLogger.LogComponents.Store, () => string.Format("{0} : {1}", RewardStoreItemType, Url));
            ImageUrl = rewardedActivity.image_url;
        }

        public string ImageUrl { get; set; }

        public RewardStoreItemType RewardStoreItemType { get; private set; }

        public string Url { get; private set; }

        public override string PriceString
        {
            get { return null; }
        }

        public override StoreItemType StoreItemType
        {
            get { return StoreItemType.Reward; }
        }
    }
}
