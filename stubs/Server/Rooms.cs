// Rooms on the multiplayer stand-in: the lists, the player's own rooms (create, edit, delete), joining and
// leaving a room, and renting its chunks for coins and giving them titles.
using System;
using System.Collections.Generic;
using System.Linq;
using protocol;

namespace Server {
	public partial class GameServer {
		public const long DailyChunkRent = 10;
		public const int MaxOwnRooms = 3;
		public const int OwnedRoomsServerId = 5;
		readonly List<Room> m_Rooms = new List<Room> ();
		long m_LastRoomId;

		void CreateRooms ()
		{
			// The server's own worlds, at the room and server ids the game's built-in modes name: the creative
			// world with chunks to rent, the survival world and the renewable creative world. The players' rooms
			// come after them, on the owned rooms' server id.
			m_Rooms.Add (new Room { Id = 1, ServerId = 0, Name = "Creative", GameMode = pGameMode.CREATIVE, IsRentable = true });
			m_Rooms.Add (new Room { Id = 2, ServerId = 4, Name = "Survival", GameMode = pGameMode.SURVIVAL });
			m_Rooms.Add (new Room { Id = 3, ServerId = 2, Name = "Islands", GameMode = pGameMode.CREATIVE });
			m_LastRoomId = 100;
		}

		public Room FindRoom (long id)
		{
			return m_Rooms.FirstOrDefault (r => r.Id == id);
		}

		public bool CanJoin (Account account, Room room)
		{
			return room.OwnerId == 0 || room.OwnerId == account.Id || room.JoinPrivilege == pMapPrivilege.EVERYONE
				|| room.JoinPrivilege == pMapPrivilege.FRIENDS && account.Friends.Contains (room.OwnerId);
		}

		public bool CanEdit (Account account, Room room)
		{
			return room.OwnerId == 0 || room.OwnerId == account.Id || room.EditPrivilege == pMapPrivilege.EVERYONE
				|| room.EditPrivilege == pMapPrivilege.FRIENDS && account.Friends.Contains (room.OwnerId);
		}

		[On (pMessage.Type.LIST_ROOMS_ACTION)]
		void ListRooms (Session session, pMessage message)
		{
			Account account = session.Account;
			if (account == null)
				return;
			pRoomListType type = message.list_rooms_action.type;
			// The players' rooms: the server's own worlds are reached through their game modes.
			IEnumerable<Room> rooms = m_Rooms.Where (r => r.OwnerId != 0);
			switch (type) {
			case pRoomListType.TYPE_OWN:
				rooms = rooms.Where (r => r.OwnerId == account.Id);
				break;
			case pRoomListType.TYPE_OWN_FRIENDS:
				rooms = rooms.Where (r => account.Friends.Contains (r.OwnerId) && CanJoin (account, r));
				break;
			case pRoomListType.TYPE_PUBLIC:
				rooms = rooms.Where (r => r.JoinPrivilege == pMapPrivilege.EVERYONE).OrderByDescending (r => r.Likes);
				break;
			case pRoomListType.TYPE_FRIENDS:
				rooms = rooms.Where (r => r.OwnerId != account.Id && CanJoin (account, r)).OrderByDescending (r => r.Online);
				break;
			default:
				rooms = rooms.Where (r => r.OwnerId != account.Id && CanJoin (account, r)).OrderByDescending (r => r.Id);
				break;
			}
			var list = new pRoomListEvent { type = type };
			list.rooms.AddRange (rooms.Select (r => r.ToRoom ()));
			Log (session, string.Format ("  {0}: {1}", type, string.Join (", ", list.rooms.Select (r => r.name))));
			Send (session, new pMessage { type = pMessage.Type.ROOM_LIST_EVENT, room_list_event = list });
		}

		[On (pMessage.Type.CREATE_ROOM_ACTION)]
		void CreateRoom (Session session, pMessage message)
		{
			Account account = session.Account;
			pRoom room = message.create_room_action.room;
			if (account == null || room == null) {
				ActionFailed (session, message, ActionError.UserNotLoggedIn);
				return;
			}
			if (!ValidRoomName (room.name)) {
				ActionFailed (session, message, ActionError.INVALID_ROOM_NAME);
				return;
			}
			if (m_Rooms.Count (r => r.OwnerId == account.Id) >= MaxOwnRooms) {
				ActionFailed (session, message, ActionError.ROOM_LIMIT_EXCEEDED);
				return;
			}
			m_Rooms.Add (new Room {
				Id = ++m_LastRoomId, ServerId = OwnedRoomsServerId, Name = room.name.Trim (), OwnerId = account.Id, GameMode = room.game_mode, TemplateId = room.template_id,
				JoinPrivilege = room.join_privilege, EditPrivilege = room.edit_privilege, MapSize = 16,
			});
			ActionSucceeded (session, message);
		}

		static bool ValidRoomName (string name)
		{
			return !string.IsNullOrEmpty (name) && name.Trim ().Length >= 3 && name.Trim ().Length <= 32;
		}

		[On (pMessage.Type.EDIT_ROOM_ACTION)]
		void EditRoom (Session session, pMessage message)
		{
			pRoom edit = message.edit_room_action.room;
			Room room = edit != null ? FindRoom (edit.id) : null;
			if (session.Account == null || room == null || room.OwnerId != session.Account.Id) {
				ActionFailed (session, message, ActionError.INVALID_REQUEST);
				return;
			}
			if (!ValidRoomName (edit.name)) {
				ActionFailed (session, message, ActionError.INVALID_ROOM_NAME);
				return;
			}
			room.Name = edit.name.Trim ();
			room.JoinPrivilege = edit.join_privilege;
			room.EditPrivilege = edit.edit_privilege;
			ActionSucceeded (session, message);
			foreach (Session other in InRoom (room))
				Send (other, new pMessage { type = pMessage.Type.ROOM_UPDATED_EVENT, room_updated_event = new pRoomUpdatedEvent { room = room.ToRoom () } });
		}

		[On (pMessage.Type.DELETE_ROOM_ACTION)]
		void DeleteRoom (Session session, pMessage message)
		{
			Room room = FindRoom (message.delete_room_action.room_id);
			if (session.Account == null || room == null || room.OwnerId != session.Account.Id) {
				ActionFailed (session, message, ActionError.INVALID_REQUEST);
				return;
			}
			foreach (Session other in InRoom (room).ToList ()) {
				LeaveRoom (other);
				Send (other, new pMessage { type = pMessage.Type.MAP_LEFT_EVENT, map_left_event = new pMapLeftEvent { is_room_accessible = false } });
			}
			m_Rooms.Remove (room);
			ActionSucceeded (session, message);
		}

		public IEnumerable<Session> InRoom (Room room)
		{
			return m_Sessions.Where (s => s.Room == room && s.Account != null);
		}

		[On (pMessage.Type.JOIN_MAP_ACTION)]
		void JoinMap (Session session, pMessage message)
		{
			Account account = session.Account;
			pJoinMapAction action = message.join_map_action;
			Room room = FindRoom (action.room_id);
			if (account == null || room == null || !CanJoin (account, room)) {
				Send (session, new pMessage { type = pMessage.Type.JOIN_MAP_FAILED_EVENT, join_map_failed_event = new pJoinMapFailedEvent { error_code = account == null ? ActionError.UserNotLoggedIn : ActionError.ChunkAccessRefused } });
				return;
			}
			LeaveRoom (session);
			session.Room = room;
			session.Subscribed.Clear ();
			int ground = World.GroundHeight (8, 8);
			session.Position = new pMapPosition { chunk_position = new pChunkPosition { x = 0, z = 0 }, x = 8.5f, y = ground + 1, z = 8.5f };
			room.Visits++;
			room.Online = InRoom (room).Count ();
			Send (session, new pMessage { type = pMessage.Type.JOIN_MAP_SUCCEEDED_EVENT, join_map_succeeded_event = new pJoinMapSucceededEvent { player = PlayerOf (session), tick = Tick } });
			Send (session, new pMessage { type = pMessage.Type.ROOM_UPDATED_EVENT, room_updated_event = new pRoomUpdatedEvent { room = room.ToRoom () } });
			SendRentedChunks (session);
			foreach (Session other in InRoom (room).Where (s => s != session)) {
				Send (other, new pMessage { type = pMessage.Type.PLAYER_UPDATED_EVENT, player_updated_event = new pPlayerUpdatedEvent { player = PlayerOf (session) } });
				Send (session, new pMessage { type = pMessage.Type.PLAYER_UPDATED_EVENT, player_updated_event = new pPlayerUpdatedEvent { player = PlayerOf (other) } });
			}
		}

		// The player as the others and the player itself see it: who and where; in a creative room a hotbar of
		// blocks and an empty held item (the inventory's first stack, which the others see), in a survival room the
		// account's inventory.
		public pPlayer PlayerOf (Session session)
		{
			var player = new pPlayer {
				user = session.Account.ToUserInfo (session.Room), position = session.Position, inventory = new pInventory (),
				health = 20, food_points = 20, oxygen_points = 20, movement_speed = 1f, dig_speed = 1f, max_jump_height = 1.25f,
			};
			if (session.Room != null && session.Room.GameMode == pGameMode.SURVIVAL) {
				player.inventory.item_stacks.AddRange (session.Account.Inventory);
			} else {
				player.inventory.item_stacks.Add (new pItemStack { item = new pItem () });
				player.hotbar.AddRange (new[] { 1, 2, 3, 4, 5, 17, 20, 45, 98 });
			}
			return player;
		}

		[On (pMessage.Type.LEAVE_MAP_ACTION)]
		void LeaveMap (Session session, pMessage message)
		{
			LeaveRoom (session);
			Send (session, new pMessage { type = pMessage.Type.MAP_LEFT_EVENT, map_left_event = new pMapLeftEvent { is_room_accessible = true } });
		}

		// Takes the player out of its room and tells the others.
		public void LeaveRoom (Session session)
		{
			Room room = session.Room;
			if (room == null)
				return;
			session.Room = null;
			session.Subscribed.Clear ();
			room.Online = InRoom (room).Count ();
			if (session.Account == null)
				return;
			foreach (Session other in InRoom (room))
				Send (other, new pMessage { type = pMessage.Type.PLAYER_REMOVED_EVENT, player_removed_event = new pPlayerRemovedEvent { user_id = session.Account.Id } });
		}

		[On (pMessage.Type.RENT_CHUNKS_ACTION)]
		void RentChunks (Session session, pMessage message)
		{
			Account account = session.Account;
			Room room = session.Room;
			pRentChunksAction action = message.rent_chunks_action;
			ActionError? error = null;
			var keys = action.chunk_positions.Select (p => new ChunkKey (p.x, p.z)).Distinct ().ToList ();
			long now = DateTime.UtcNow.Ticks;
			long cost = DailyChunkRent * Math.Max (1, action.days) * keys.Count;
			if (account == null || room == null)
				error = ActionError.UserNotLoggedIn;
			else if (!room.IsRentable && room.OwnerId != account.Id)
				error = ActionError.RentBlockedChunks;
			else if (keys.Count == 0)
				error = ActionError.ERROR_EMPTY_ARRAY;
			else if (keys.Any (k => k.X == 0 && k.Z == 0))
				error = ActionError.RentSpawnChunks;
			else if (keys.Any (k => room.Renters.ContainsKey (k) && room.Renters[k].Key != account.Id && room.Renters[k].Value > now))
				error = ActionError.RentBlockedChunks;
			else if (account.Coins < cost)
				error = ActionError.InsufficientFunds;
			if (error != null) {
				Send (session, new pMessage { type = pMessage.Type.RENT_CHUNKS_FAILED_EVENT, rent_chunks_failed_event = new pRentChunksFailedEvent { error_code = error.Value } });
				return;
			}
			account.Coins -= cost;
			foreach (ChunkKey key in keys) {
				long from = room.Renters.ContainsKey (key) && room.Renters[key].Value > now ? room.Renters[key].Value : now;
				// A new rent starts without the title of an earlier one.
				if (from == now)
					room.Titles.Remove (key);
				room.Renters[key] = new KeyValuePair<long, long> (account.Id, from + TimeSpan.FromDays (Math.Max (1, action.days)).Ticks);
			}
			Send (session, new pMessage { type = pMessage.Type.RENT_CHUNKS_SUCCEEDED_EVENT });
			SendRentedChunks (session);
			AccountUpdated (session);
			foreach (Session other in InRoom (room))
				foreach (ChunkKey key in keys.Where (other.Subscribed.Contains))
					SendChunk (other, key, false);
		}

		// The title of a chunk the player rents; the game reads it from the player's rented chunks.
		[On (pMessage.Type.SET_CHUNK_TITLE_ACTION)]
		void SetChunkTitle (Session session, pMessage message)
		{
			Room room = session.Room;
			pSetChunkTitleAction action = message.set_chunk_title_action;
			var key = new ChunkKey (action.chunk_position.x, action.chunk_position.z);
			if (room == null || session.Account == null || !room.Renters.ContainsKey (key) || room.Renters[key].Key != session.Account.Id || room.Renters[key].Value <= DateTime.UtcNow.Ticks) {
				Send (session, new pMessage { type = pMessage.Type.SET_CHUNK_TITLE_FAILED_EVENT, set_chunk_title_failed_event = new pSetChunkTitleFailedEvent { error_code = ActionError.ChunkAccessRefused } });
				return;
			}
			room.Titles[key] = action.title;
			Send (session, new pMessage { type = pMessage.Type.SET_CHUNK_TITLE_SUCCEEDED_EVENT });
			SendRentedChunks (session);
		}

		// The chunks the player rents in its room, with their titles.
		void SendRentedChunks (Session session)
		{
			var rented = new pRentedChunksEvent ();
			long now = DateTime.UtcNow.Ticks;
			Room room = session.Room;
			foreach (var pair in room.Renters.Where (p => p.Value.Key == session.Account.Id && p.Value.Value > now))
				rented.rented_chunks.Add (new pRentedChunk {
					position = new pChunkPosition { x = pair.Key.X, z = pair.Key.Z }, rent_time_left = (pair.Value.Value - now) / TimeSpan.TicksPerMillisecond,
					daily_rent_price = DailyChunkRent, title = room.Titles.ContainsKey (pair.Key) ? room.Titles[pair.Key] : "",
				});
			Send (session, new pMessage { type = pMessage.Type.RENTED_CHUNKS_EVENT, rented_chunks_event = rented });
		}
	}
}
