// Playing online on the multiplayer stand-in: chunks to the players who subscribe to them, blocks put and
// dug, the hand, moves, chat, the players list and teleports (to a player, a chunk, the spawn or the nearest
// chunk nobody rents), each sent on to the room.
using System;
using System.Linq;
using protocol;

namespace Server {
	public partial class GameServer {
		// The words the chat refuses with BadWord, whole words in any case.
		static readonly string[] BadWords = { "fuck" };
		// How many chunks from the player's a teleport to a free chunk looks.
		const int FreeChunkReach = 16;

		[On (pMessage.Type.SUBSCRIBE_CHUNKS_ACTION)]
		void SubscribeChunks (Session session, pMessage message)
		{
			if (session.Room == null) {
				Send (session, new pMessage { type = pMessage.Type.SUBSCRIBE_CHUNKS_FAILED_EVENT, subscribe_chunks_failed_event = new pSubscribeChunksFailedEvent { error_code = ActionError.UserNotLoggedIn } });
				return;
			}
			foreach (pChunkPosition position in message.subscribe_chunks_action.chunk_positions) {
				var key = new ChunkKey (position.x, position.z);
				session.Subscribed.Add (key);
				SendChunk (session, key);
			}
			// The others standing in the player's chunks: at a teleport the game forgets the players it knew and
			// subscribes only the chunks it has not loaded.
			foreach (Session other in InRoom (session.Room).Where (s => s != session && session.Subscribed.Contains (new ChunkKey (s.Position.chunk_position.x, s.Position.chunk_position.z))))
				Send (session, new pMessage { type = pMessage.Type.PLAYER_UPDATED_EVENT, player_updated_event = new pPlayerUpdatedEvent { player = PlayerOf (other) } });
		}

		[On (pMessage.Type.UNSUBSCRIBE_CHUNKS_ACTION)]
		void UnsubscribeChunks (Session session, pMessage message)
		{
			foreach (pChunkPosition position in message.unsubscribe_chunks_action.chunk_positions)
				session.Subscribed.Remove (new ChunkKey (position.x, position.z));
		}

		// Without blocks, the chunk's rent and spawn settings only, for a chunk the player already has.
		public void SendChunk (Session session, ChunkKey key, bool blocks = true)
		{
			Room room = session.Room;
			long now = DateTime.UtcNow.Ticks;
			bool spawn = key.X == 0 && key.Z == 0;
			var chunk = new pChunkDataEvent {
				chunk_position = new pChunkPosition { x = key.X, z = key.Z }, is_spawn = spawn, is_rentable = room.IsRentable && !spawn,
				daily_rent_price = room.IsRentable && !spawn ? DailyChunkRent : 0,
				packed_tdls = blocks ? room.World.Pack (key) : null,
			};
			if (room.Renters.ContainsKey (key) && room.Renters[key].Value > now) {
				chunk.renter_id = room.Renters[key].Key;
				chunk.rent_time_left = (room.Renters[key].Value - now) / TimeSpan.TicksPerMillisecond;
			}
			Send (session, new pMessage { type = pMessage.Type.CHUNK_DATA_EVENT, chunk_data_event = chunk });
		}

		[On (pMessage.Type.PUT_BLOCK_ACTION)]
		void PutBlock (Session session, pMessage message)
		{
			Room room = session.Room;
			pPutBlockAction action = message.put_block_action;
			var key = new ChunkKey (action.chunk_position.x, action.chunk_position.z);
			ActionError? error = null;
			if (room == null || session.Account == null)
				error = ActionError.UserNotLoggedIn;
			else if (!session.Subscribed.Contains (key))
				error = ActionError.NoSubscribedChunk;
			else if (!CanEdit (session.Account, room))
				error = ActionError.ChunkAccessRefused;
			else if (room.Renters.ContainsKey (key) && room.Renters[key].Key != session.Account.Id && room.Renters[key].Value > DateTime.UtcNow.Ticks)
				error = ActionError.PrivateChunkPutBlockRestriction;
			else if (action.block_index < 0 || action.block_index >= 16 * 16 * room.World.Height)
				error = ActionError.InvalidBlockIndex;
			if (error != null) {
				Send (session, new pMessage { type = pMessage.Type.PUT_BLOCK_FAILED_EVENT, put_block_failed_event = new pPutBlockFailedEvent { error_code = error.Value } });
				return;
			}
			room.World.Set (key, action.block_index, action.block_tdl);
			var put = new pPutBlockEvent { user_id = session.Account.Id, chunk_position = action.chunk_position, block_index = action.block_index, block_tdl = action.block_tdl };
			foreach (Session other in InRoom (room).Where (s => s != session && s.Subscribed.Contains (key)))
				Send (other, new pMessage { type = pMessage.Type.PUT_BLOCK_EVENT, put_block_event = put });
		}

		[On (pMessage.Type.HAND_ACTION)]
		void Hand (Session session, pMessage message)
		{
			if (session.Room == null || session.Account == null)
				return;
			var hand = new pHandEvent { user_id = session.Account.Id, gesture = message.hand_action.gesture };
			foreach (Session other in InRoom (session.Room).Where (s => s != session))
				Send (other, new pMessage { type = pMessage.Type.HAND_EVENT, hand_event = hand });
		}

		[On (pMessage.Type.PLAYER_MOVE_ACTION)]
		void PlayerMove (Session session, pMessage message)
		{
			if (session.Room == null || session.Account == null)
				return;
			pPlayerMoveAction action = message.player_move_action;
			pChunkPosition from = session.Position.chunk_position;
			session.Position = action.player_position;
			SendMove (session, from, action.type, false);
		}

		// A player that comes from another chunk into one that another subscribes to is sent to it first, as a
		// subscription sends it: the game ignores the moves of players it does not know.
		void SendMove (Session session, pChunkPosition from, pMovementType type, bool instant)
		{
			var key = new ChunkKey (session.Position.chunk_position.x, session.Position.chunk_position.z);
			var move = new pPlayerMoveEvent { user_id = session.Account.Id, player_position = session.Position, type = type, is_instant = instant };
			foreach (Session other in InRoom (session.Room).Where (s => s != session)) {
				if (!key.Equals (new ChunkKey (from.x, from.z)) && other.Subscribed.Contains (key))
					Send (other, new pMessage { type = pMessage.Type.PLAYER_UPDATED_EVENT, player_updated_event = new pPlayerUpdatedEvent { player = PlayerOf (session) } });
				Send (other, new pMessage { type = pMessage.Type.PLAYER_MOVE_EVENT, player_move_event = move });
			}
		}

		[On (pMessage.Type.CHAT_ACTION)]
		void Chat (Session session, pMessage message)
		{
			string text = message.chat_action.message;
			if (session.Room == null || session.Account == null || string.IsNullOrEmpty (text) || text.Length > 100) {
				Send (session, new pMessage { type = pMessage.Type.CHAT_FAILED_EVENT, chat_failed_event = new pChatFailedEvent { error_code = ActionError.ChatMessageInvalid } });
				return;
			}
			if (text.Split (' ', ',', '.', '!', '?').Any (word => BadWords.Contains (word.ToLowerInvariant ()))) {
				Send (session, new pMessage { type = pMessage.Type.CHAT_FAILED_EVENT, chat_failed_event = new pChatFailedEvent { error_code = ActionError.BadWord } });
				return;
			}
			var chat = new pChatEvent { source = PlayerOf (session), message = text };
			foreach (Session other in InRoom (session.Room))
				Send (other, new pMessage { type = pMessage.Type.CHAT_EVENT, chat_event = chat });
		}

		[On (pMessage.Type.LIST_PLAYERS_ACTION)]
		void ListPlayers (Session session, pMessage message)
		{
			if (session.Room == null)
				return;
			var list = new pPlayerListEvent ();
			list.players.AddRange (InRoom (session.Room).Select (PlayerOf));
			Send (session, new pMessage { type = pMessage.Type.PLAYER_LIST_EVENT, player_list_event = list });
		}

		[On (pMessage.Type.TELEPORT_ACTION)]
		void Teleport (Session session, pMessage message)
		{
			Room room = session.Room;
			pTeleportAction action = message.teleport_action;
			pMapPosition target = null;
			ActionError error = ActionError.InvalidTeleportPosition;
			if (room != null && action.target_user_id != 0) {
				Session other = InRoom (room).FirstOrDefault (s => s.Account.Id == action.target_user_id);
				if (other != null)
					target = other.Position;
				else
					error = ActionError.PlayerNotFound;
			} else if (room != null && action.target_chunk_position != null) {
				pChunkPosition chunk = action.target_chunk_position;
				if (OnMap (room, chunk.x, chunk.z))
					target = Landing (chunk.x, chunk.z);
			} else if (room != null && !action.needs_writable_chunk) {
				target = Landing (0, 0);
			} else if (room != null) {
				// The nearest chunk to the player's that is on the map, not the spawn and rented by nobody.
				long now = DateTime.UtcNow.Ticks;
				int x = session.Position.chunk_position.x, z = session.Position.chunk_position.z;
				ChunkKey? free = Enumerable.Range (-FreeChunkReach, 2 * FreeChunkReach + 1)
					.SelectMany (dx => Enumerable.Range (-FreeChunkReach, 2 * FreeChunkReach + 1).Select (dz => new ChunkKey (x + dx, z + dz)))
					.Where (k => OnMap (room, k.X, k.Z) && !(k.X == 0 && k.Z == 0) && !(room.Renters.ContainsKey (k) && room.Renters[k].Value > now))
					.OrderBy (k => (k.X - x) * (k.X - x) + (k.Z - z) * (k.Z - z)).Cast<ChunkKey?> ().FirstOrDefault ();
				if (free != null)
					target = Landing (free.Value.X, free.Value.Z);
			}
			if (target == null) {
				Send (session, new pMessage { type = pMessage.Type.TELEPORT_FAILED_EVENT, teleport_failed_event = new pTeleportFailedEvent { error_code = error } });
				return;
			}
			pChunkPosition from = session.Position.chunk_position;
			session.Position = new pMapPosition { chunk_position = new pChunkPosition { x = target.chunk_position.x, z = target.chunk_position.z }, x = target.x, y = target.y, z = target.z, yaw = target.yaw, pitch = target.pitch };
			Send (session, new pMessage { type = pMessage.Type.TELEPORT_SUCCEEDED_EVENT, teleport_succeeded_event = new pTeleportSucceededEvent { player_position = session.Position } });
			SendMove (session, from, pMovementType.STANDING, true);
		}

		static bool OnMap (Room room, int x, int z)
		{
			int half = room.MapSize / 2;
			return room.MapSize == 0 || x >= -half && x < half && z >= -half && z < half;
		}

		// The middle of the chunk, standing on its ground.
		static pMapPosition Landing (int x, int z)
		{
			return new pMapPosition { chunk_position = new pChunkPosition { x = x, z = z }, x = 8.5f, y = World.GroundHeight (x * 16 + 8, z * 16 + 8) + 1, z = 8.5f };
		}
	}
}
