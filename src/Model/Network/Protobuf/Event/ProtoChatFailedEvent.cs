/*
 * Marks a failed chat send. It holds no payload field and passes itself to the service, which can
 * read the raw Message.
 */
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
	public class ProtoChatFailedEvent : ProtoEvent
	{
		public ProtoChatFailedEvent(pMessage message) : base(message) { }

		public override pMessage.Type EventType
		{
			get { return pMessage.Type.CHAT_FAILED_EVENT; }
		}

		public override void ProcessEvent(IProcessEventService processEventService)
		{
			processEventService.ProcessProtoChatFailedEvent(this);
		}
	}
}
