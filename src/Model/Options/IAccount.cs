/*
 * Exposes the account state: coins, session, purchases, bonus data and room. Initialize takes
 * account info, a session secret and the remove-ads product; UpdateInfo takes the same data
 * without the secret. Coins has no setter here, so SetCoins is this interface's only way to change
 * it.
 */
using System;
using System.Collections.Generic;
using Planet.Enums;
using protocol;

namespace Planet.Model.Options
{
    public interface IAccount
    {
        /// <summary>
        /// Updated is a parameterless Action, so handlers must read back whichever properties they
        /// need.
        /// </summary>
        event Action Updated;
        long BonusTimeLeft { get; }
        long Coins { get; }
        List<pPurchase> ExchangedItems { get; set; }
        bool IsLoggedIn { get; }
        bool IsSharingChunksWithFriends { get; }
        bool MapJoined { get; set; }
        long PlayerId { get; }
        string PlayerName { get; set; }
        bool RegistrationStarted { get; set; }
        bool RemoveAdsPurchased { get; }
        List<pPayableTask> RewardedActivities { get; set; }
        long SessionSecret { get; }
        bool ShouldJoinMapAutomaticallyAfterConnectionLost { get; set; }
        long Skin { get; set; }

        void ClearSession();
        void Initialize(pUserAccount userAccountInfo, long sessionSecret, pOldProduct removeAdsExchange);
        void SetCoins(long coins);
        void UpdateInfo(pUserAccount userAccountInfo, pOldProduct removeAdsExchange);
        bool IsPrivilegeStatus { get; set; }

        int RegularBonusProgress { get; }

        DateTime BonusTime { get; }

        Gender Gender { get; }

        int Age { get; }

        pRoom Room { get; }
    }
}
