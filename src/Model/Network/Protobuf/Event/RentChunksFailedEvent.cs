/*
 * Marks a failed chunk rental. It holds no payload field and passes itself to the service, which
 * can read the raw Message.
 */
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
	public class RentChunksFailedEvent : ProtoEvent
	{
		public RentChunksFailedEvent(pMessage message) : base(message) { }

		public override pMessage.Type EventType
		{
			get { return pMessage.Type.RENT_CHUNKS_FAILED_EVENT; }
		}

		public override void ProcessEvent(IProcessEventService processEventService)
		{
			processEventService.ProcessRentChunksFailedEvent(this);
		}
	}
}
