/*
 * Declares actions on reward store items and a rewarded video. Failure is reported with a
 * RewardService.FailReason and success with a RewardStoreItemType.
 */
using System;
using Planet.Enums.Store;
using Planet.Model.Store;

namespace Planet.Service.Rewards
{
    public interface IRewardService
    {
        event Action<RewardService.FailReason> ActionFailed;

        event Action<RewardStoreItemType> ActionSucceeded;

        event Action RewardedAdDisplayed;

        void PerformAction(IRewardStoreItem item);

        void PerformRewardedVideo();
    }
}
