/*
 * Marks a failed attempt to open a block entity. It keeps no payload of its own and hands itself
 * to the service, which can read the raw Message.
 */
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
	public class OpenBlockEntityFailedEvent : ProtoEvent
	{
		public OpenBlockEntityFailedEvent(pMessage message) : base(message) { }

		public override pMessage.Type EventType
		{
			get { return pMessage.Type.OPEN_BLOCK_ENTITY_FAILED_EVENT; }
		}

		public override void ProcessEvent(IProcessEventService processEventService)
		{
			processEventService.ProcessOpenBlockEntityFailedEvent(this);
		}
	}
}
