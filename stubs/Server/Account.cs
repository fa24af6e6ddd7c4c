// A player's account on the multiplayer stand-in, kept in memory for the server's life.
using System.Collections.Generic;
using System.Linq;
using protocol;

namespace Server {
	public class Account {
		public long Id;
		public string DeviceId;
		public string AuthKey;
		// The Facebook user id of an account registered with Facebook.
		public string FacebookId;
		// The e-mail and password of an account registered with an e-mail.
		public string Email;
		public string Password;
		public long SessionSecret;
		public string Nickname;
		public long Coins;
		public long Skin;
		public bool Gender;
		public int Age;
		public bool IsAway;
		public string Language = "en";
		// The ids of the player's friends.
		public readonly HashSet<long> Friends = new HashSet<long> ();
		// The shop's products bought with coins, the rewarded tasks not claimed yet (by type), and the daily
		// bonus: the days claimed in a row and when the next one is due.
		public readonly HashSet<long> Purchases = new HashSet<long> ();
		public readonly Dictionary<pPayableTaskType, pPayableTask> Tasks = new Dictionary<pPayableTaskType, pPayableTask> ();
		public int BonusProgress;
		public System.DateTime NextBonus;
		// The survival inventory: the main inventory's 36 slots, then the 4 of the armour; an empty slot is item type 0.
		public readonly List<pItemStack> Inventory = Enumerable.Range (0, 40).Select (i => new pItemStack { item = new pItem () }).ToList ();

		public pUserInfo ToUserInfo (Room room)
		{
			var info = new pUserInfo {
				id = Id, nickname = Nickname, skin = Skin, language = Language, status = pUserStatus.ONLINE,
				room = room != null ? room.ToRoom () : null,
			};
			// The gender and age are sent once the player has given them (with an age); until then they are unknown.
			if (Age > 0) {
				info.gender = Gender;
				info.age = Age;
			}
			return info;
		}

		public pUserAccount ToUserAccount ()
		{
			var account = new pUserAccount { user_id = Id, user_info = ToUserInfo (null), coins = Coins, regular_bonus_progress = BonusProgress,
				regular_bonus_time_left = (long)System.Math.Max (0, (NextBonus - System.DateTime.UtcNow).TotalMilliseconds) };
			foreach (long product in Purchases)
				account.purchases.Add (new pPurchase { product_id = product });
			account.payable_tasks.AddRange (Tasks.Values);
			return account;
		}
	}
}
