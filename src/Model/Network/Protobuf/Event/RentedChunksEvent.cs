/*
 * Delivers the list of chunks the user rents. Processing forwards only rented_chunks from the
 * payload to the service.
 */
using Planet.Service.Network;
using Planet.Tools.Extensions;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
	public class RentedChunksEvent : ProtoEvent
	{
		/// <summary>
		/// Null when the message lacks the rented-chunks payload.
		/// </summary>
		private readonly pRentedChunksEvent _event;

		public RentedChunksEvent(pMessage message) : base(message)
		{
			if (message.rented_chunks_event != null)
				this._event = message.rented_chunks_event;
		}

		public override pMessage.Type EventType
		{
			get { return pMessage.Type.RENTED_CHUNKS_EVENT; }
		}

		public override void ProcessEvent(IProcessEventService processEventService)
		{
			processEventService.ProcessRentedChunksEvent(_event.rented_chunks);
		}
	}
}
