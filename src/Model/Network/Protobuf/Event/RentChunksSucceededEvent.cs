/*
 * Marks a successful chunk rental. It reads nothing from the message, and processing calls the
 * service with no arguments.
 */
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
	public class RentChunksSucceededEvent : ProtoEvent
	{
		public RentChunksSucceededEvent(pMessage message) : base(message) { }

		public override pMessage.Type EventType
		{
			get { return pMessage.Type.RENT_CHUNKS_SUCCEEDED_EVENT; }
		}

		public override void ProcessEvent(IProcessEventService processEventService)
		{
			processEventService.ProcessRentChunksSucceededEvent();
		}
	}
}
