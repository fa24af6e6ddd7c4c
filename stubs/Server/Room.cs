// A room on the multiplayer stand-in: its settings as the game's pRoom carries them, its world and who rents
// which of its chunks, under which title.
using System.Collections.Generic;
using protocol;

namespace Server {
	public class Room {
		public long Id;
		public int ServerId;
		public string Name;
		public long OwnerId;
		public pGameMode GameMode;
		public int TemplateId;
		public pMapPrivilege JoinPrivilege = pMapPrivilege.EVERYONE;
		public pMapPrivilege EditPrivilege = pMapPrivilege.EVERYONE;
		public int MapSize;
		public bool IsRentable;
		public long Likes;
		public long Visits;
		public int Online;
		public readonly World World = new World (128);
		// The rented chunks: the renter's id and the rent's end (UTC ticks).
		public readonly Dictionary<ChunkKey, KeyValuePair<long, long>> Renters = new Dictionary<ChunkKey, KeyValuePair<long, long>> ();
		// The titles the renters gave their chunks.
		public readonly Dictionary<ChunkKey, string> Titles = new Dictionary<ChunkKey, string> ();

		public pRoom ToRoom ()
		{
			var room = new pRoom {
				id = Id, server_id = ServerId, name = Name, owner_id = OwnerId, game_mode = GameMode, template_id = TemplateId,
				join_privilege = JoinPrivilege, edit_privilege = EditPrivilege, chunk_height = World.Height,
				is_rentable = IsRentable, online = Online, likes = Likes, visits = Visits, days_till_expiration = 30,
			};
			if (MapSize > 0)
				room.map_size = MapSize;
			// The one spawn zone, which the map window offers.
			room.spawn_zones.Add (new pSpawnZone { name = "Spawn", language = { "en" } });
			return room;
		}
	}
}
