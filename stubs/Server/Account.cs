// A player's account on the multiplayer stand-in, kept in memory for the server's life.
using System.Collections.Generic;
using protocol;

namespace Server {
	public class Account {
		public long Id;
		public string DeviceId;
		public string AuthKey;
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

		public pUserInfo ToUserInfo (Room room)
		{
			return new pUserInfo {
				id = Id, nickname = Nickname, skin = Skin, language = Language, status = pUserStatus.ONLINE,
				room = room != null ? room.ToRoom () : null, gender = Gender, age = Age,
			};
		}

		public pUserAccount ToUserAccount ()
		{
			return new pUserAccount { user_id = Id, user_info = ToUserInfo (null), coins = Coins };
		}
	}
}
