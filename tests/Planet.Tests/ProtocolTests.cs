/*
 * Checks the wire framing of network messages. An action written by DeleteRoomAction is a pMessage
 * with a four-byte big-endian length prefix, and WrldSerializer can read it back. A refusal
 * written in the same framing parses through ProtoEventParser into an ActionFailedEvent. A message
 * the factory does not map parses to null but is still consumed, so the next message is read
 * correctly.
 */
using System.IO;
using Planet.Model.Network.Protobuf;
using Planet.Model.Network.Protobuf.Action;
using Planet.Model.Network.Protobuf.Event;
using protocol;
using ProtoBuf;
using Xunit;

namespace Planet.Tests {
	[Collection ("Scene")]
	public class ProtocolTests {
		/// <summary>
		/// Builds an ACTION_FAILED_EVENT that names the refused action's type and the error code.
		/// </summary>
		static void WriteFailure (Stream stream, pMessage.Type actionType, ActionError error)
		{
			// What the server answers to a refused action, in the framing Message uses.
			var reply = new pMessage {
				type = pMessage.Type.ACTION_FAILED_EVENT,
				action_failed_event = new pActionFailedEvent { action_type = (int) actionType, error_code = error }
			};
			new WrldSerializer ().SerializeWithLengthPrefix (stream, reply, typeof (pMessage), PrefixStyle.Fixed32BigEndian, 0);
		}

		[Fact]
		public void An_action_written_by_Message_reaches_the_server_whole_and_its_refusal_parses_into_the_factorys_event ()
		{
			var stream = new MemoryStream ();
			new DeleteRoomAction (77).Serialize (stream);
			var bytes = stream.ToArray ();
			// The prefix counts only the body, so a 10-byte result starts 0, 0, 0, 6; this check
			// holds only while the body is under 256 bytes.
			Assert.Equal (new byte[] { 0, 0, 0, (byte) (bytes.Length - 4) }, new[] { bytes[0], bytes[1], bytes[2], bytes[3] });

			// The stream must be rewound before it is read, or deserializing starts at its end.
			stream.Position = 0;
			var sent = (pMessage) new WrldSerializer ().DeserializeWithLengthPrefix (stream, null, typeof (pMessage), PrefixStyle.Fixed32BigEndian, 0);
			Assert.Equal (pMessage.Type.DELETE_ROOM_ACTION, sent.type);
			Assert.Equal (77, sent.delete_room_action.room_id);

			var reply = new MemoryStream ();
			WriteFailure (reply, sent.type, ActionError.NO_GET);
			reply.Position = 0;
			// Parse reads one framed message and hands it to the factory to become an event.
			var parsed = new ProtoEventParser (new ProtoEventFactory ()).Parse (reply);

			var failed = Assert.IsType<ActionFailedEvent> (parsed);
			Assert.Equal ((int) pMessage.Type.DELETE_ROOM_ACTION, failed.Message.action_failed_event.action_type);
			Assert.Equal (ActionError.NO_GET, failed.Message.action_failed_event.error_code);
		}

		[Fact]
		public void A_message_the_factory_does_not_map_parses_to_null_and_the_stream_stays_in_step ()
		{
			var stream = new MemoryStream ();
			new DeleteRoomAction (5).Serialize (stream);
			WriteFailure (stream, pMessage.Type.DELETE_ROOM_ACTION, ActionError.REGION_BANNED);
			stream.Position = 0;
			var parser = new ProtoEventParser (new ProtoEventFactory ());

			// The action is not an event the factory knows, so the result is null; the next call
			// still finds the failure, which shows the unknown message's bytes were skipped.
			Assert.Null (parser.Parse (stream));
			var next = Assert.IsType<ActionFailedEvent> (parser.Parse (stream));
			Assert.Equal (ActionError.REGION_BANNED, next.Message.action_failed_event.error_code);
			// The end of the stream is the connection closing, not a message that failed.
			Assert.Throws<EndOfStreamException> (() => parser.Parse (stream));
		}
	}
}
