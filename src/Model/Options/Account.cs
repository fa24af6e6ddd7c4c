/*
 * Keeps the logged-in user's account state in memory and tells listeners through Updated when it
 * changes. Initialize stores the session secret and then applies a server account snapshot through
 * UpdateInfo; later snapshots call UpdateInfo directly, and ClearSession drops the secret so
 * IsLoggedIn turns false. Updated fires from UpdateInfo and from the Skin setter; other setters,
 * including SetCoins, change values silently.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Planet.Enums;
using Planet.Tools;
using protocol;
using ProtoBuf;

namespace Planet.Model.Options
{
    public class Account : IAccount
    {
        private long _skin;

        public bool RemoveAdsPurchased { get; private set; }
        public event Action Updated;

        public long BonusTimeLeft { get; private set; }
        public DateTime BonusTime { get; private set; }
        public int RegularBonusProgress { get; private set; }

        public long Coins { get; private set; }
        public List<pPurchase> ExchangedItems { get; set; }
        public List<pPayableTask> RewardedActivities { get; set; }

        public bool RegistrationStarted { get; set; }
        public Gender Gender { get; private set; }
        public int Age { get; private set; }
        public bool IsSharingChunksWithFriends { get; private set; }
        public bool ShouldJoinMapAutomaticallyAfterConnectionLost { get; set; }
        /// <summary>
        /// A secret of 0 means no session, so ClearSession alone is enough to log out.
        /// </summary>
        public bool IsLoggedIn { get { return SessionSecret != 0; } }
        public bool MapJoined { get; set; }
        public long PlayerId { get; private set; }
        public string PlayerName { get; set; }
        public pRoom Room { get; private set; }
        public long SessionSecret { get; private set; }
        public bool IsPrivilegeStatus { get; set; }


        public long Skin
        {
            get { return _skin; }
            set
            {
                // Updated fires only on a real change; setting the same skin again does nothing.
                if (_skin.Equals(value)) return;
                _skin = value;
                OnUpdated();
            }
        }

        public Account()
        {
            RewardedActivities = new List<pPayableTask>();
            ExchangedItems = new List<pPurchase>();
            PlayerName = string.Empty;
        }

        public void ClearSession()
        {
            SessionSecret = 0L;
        }

        public void Initialize(pUserAccount userAccountInfo, long sessionSecret, pOldProduct removeAdsExchange)
        {
            // Set before UpdateInfo so Updated handlers already see IsLoggedIn as true.
            SessionSecret = sessionSecret;
            SLogger.LogToReport(SLogger.LogComponents.Network, "User was logged in");
            UpdateInfo(userAccountInfo, removeAdsExchange);
        }

        public void SetCoins(long coins)
        {
            Coins = coins;
        }

        public void UpdateInfo(pUserAccount userAccountInfo, pOldProduct removeAdsExchange)
        {
            PlayerId = userAccountInfo.user_info.id;
            Coins = userAccountInfo.coins;
            // The account's purchases list is stored as is, and RemoveAdsPurchased is true only
            // when a remove-ads product is given and some purchase carries its id.
            ExchangedItems = userAccountInfo.purchases;
            RemoveAdsPurchased = removeAdsExchange != null &&
                                 ExchangedItems.Any(i => i.product_id == removeAdsExchange.id);
            // Going through the setter can raise Updated here, before the name, room and later
            // fields are set, and again at the end, so a changed skin notifies twice.
            Skin = userAccountInfo.user_info.skin;
            PlayerName = userAccountInfo.user_info.nickname;
            BonusTimeLeft = userAccountInfo.regular_bonus_time_left;
            Room = userAccountInfo.user_info.room;
            if (userAccountInfo.user_info.genderSpecified)
            {
                // true maps to Male and false maps to Female. If the field is absent, the gender is
                // NotSpecified.
                Gender = userAccountInfo.user_info.gender ? Gender.Male : Gender.Female;
            }
            else
            {
                Gender = Gender.NotSpecified;
            }
            Age = userAccountInfo.user_info.ageSpecified ? userAccountInfo.user_info.age : 10;
            // Turns the remaining milliseconds into a local clock time; 60000 left gives one
            // minute from now.
            BonusTime = DateTime.Now.AddMilliseconds(BonusTimeLeft);
            RegularBonusProgress = userAccountInfo.regular_bonus_progress;
            RewardedActivities = userAccountInfo.payable_tasks;
            // When the flag is absent the previous value is kept, not reset.
            if (userAccountInfo.shares_chunks_with_friendsSpecified)
            {
                IsSharingChunksWithFriends = userAccountInfo.shares_chunks_with_friends;
            }
            SLogger.LogToReport(SLogger.LogComponents.Network, "Update account info: [player_id: " + PlayerId
                                                                         + ", player_name: " + PlayerName
                                                                         + ", skin: " + Skin
                                                                         + ", Coins: " + Coins + "]");
            IsPrivilegeStatus = userAccountInfo.is_privileged;
			OnUpdated();
        }

        private void OnUpdated()
        {
            // Copying to a local means a listener removed on another thread between the check and
            // the call cannot cause a call on null.
            var handler = Updated;
            if (handler != null) handler();
        }
    }
}
