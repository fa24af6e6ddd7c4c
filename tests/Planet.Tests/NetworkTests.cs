using System.Collections.Generic;
using System.IO;
using Planet.Model.Network.Protobuf;
using Planet.Model.Network.Protobuf.Action;
using Planet.Tools.Map;
using protocol;
using ProtoBuf;
using UnityEngine;
using Xunit;

namespace Planet.Tests {
	public class NetworkTests {
		static pMessage Send (Message action)
		{
			var stream = new MemoryStream ();
			action.Serialize (stream);
			stream.Position = 0;
			return (pMessage) new WrldSerializer ().DeserializeWithLengthPrefix (stream, null, typeof (pMessage), PrefixStyle.Fixed32BigEndian, 0);
		}

		[Fact]
		public void A_rent_reaches_the_server_with_its_days_its_chunks_in_order_and_the_bonus_flag ()
		{
			var chunks = new List<Vector2i> { new Vector2i (1, -2), new Vector2i (3, 4) };
			var sent = Send (new Planet.Model.Network.protobuf.Action.RentChunksAction (7, chunks, true));

			Assert.Equal (pMessage.Type.RENT_CHUNKS_ACTION, sent.type);
			Assert.Equal (7, sent.rent_chunks_action.days);
			Assert.True (sent.rent_chunks_action.is_bonus_chunk);
			Assert.Equal (2, sent.rent_chunks_action.chunk_positions.Count);
			Assert.Equal (-2, sent.rent_chunks_action.chunk_positions[0].z);
			Assert.Equal (3, sent.rent_chunks_action.chunk_positions[1].x);
		}

		[Fact]
		public void A_move_keeps_the_players_place_inside_a_block ()
		{
			var sent = Send (new PlayerMoveAction (new Vector2i (2, 5), new Vector3 (3.5f, 64.25f, 15.75f), 10, 20, 0, null, null, 0));

			var position = sent.player_move_action.player_position;
			Assert.Equal (3.5f, position.x);
			Assert.Equal (64.25f, position.y);
			Assert.Equal (15.75f, position.z);
			Assert.Equal (5, position.chunk_position.z);
		}
	}
}
