/*
 * Stands for a failed rented-chunk cleanup. It reads no payload and passes the event object itself
 * to the service's cleanup-failed handler.
 */
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
	public class CleanupRentedChunksFailedEvent : ProtoEvent
	{
		public CleanupRentedChunksFailedEvent(pMessage message)
			: base(message)
		{ }

		public override pMessage.Type EventType
		{
			get { return pMessage.Type.CLEANUP_RENTED_CHUNKS_FAILED_EVENT; }
		}

		public override void ProcessEvent(IProcessEventService processEventService)
		{
			processEventService.ProcessCleanupRentedChunksFailedEvent(this);
		}
	}
}
