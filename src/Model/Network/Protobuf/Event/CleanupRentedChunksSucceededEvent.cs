/*
 * Stands for a successful rented-chunk cleanup. It reads no payload and, when processed, calls the
 * service's cleanup-succeeded handler with no arguments.
 */
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
	public class CleanupRentedChunksSucceededEvent : ProtoEvent
	{
		public CleanupRentedChunksSucceededEvent(pMessage message)
			: base(message)
		{ }

		public override pMessage.Type EventType
		{
			get { return pMessage.Type.CLEANUP_RENTED_CHUNKS_SUCCEEDED_EVENT; }
		}

		public override void ProcessEvent(IProcessEventService processEventService)
		{
			processEventService.ProcessCleanupRentedChunksSucceededEvent();
		}
	}
}
