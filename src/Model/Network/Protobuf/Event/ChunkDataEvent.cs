/*
 * Carries a chunk's data from an incoming pMessage, reporting High priority and the ChunkData task
 * type. When processed, it gives the service both a Vector2i chunk position and the full payload.
 */
using Planet.Enums.Thread;
using Planet.Service.Network;
using Planet.Tools.Map;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
	internal class ChunkDataEvent : ProtoEvent
	{
		private readonly pChunkDataEvent _event;

		public ChunkDataEvent(pMessage message)
			: base(message)
		{
			if (message.chunk_data_event != null)
			{
				_event = message.chunk_data_event;
			}
		}

		/// <summary>
		/// Built afresh on each read from the payload's x and z, so this grid position has no y
		/// component.
		/// </summary>
		private Vector2i ChunkPosition
		{
			get { return new Vector2i(_event.chunk_position.x, _event.chunk_position.z); }
		}

		public override Priority EventPriority
		{
			get { return Priority.High; }
		}

		public override pMessage.Type EventType
		{
			get { return pMessage.Type.CHUNK_DATA_EVENT; }
		}

		public override TaskType TaskType
		{
			get { return TaskType.ChunkData; }
		}

		public override void ProcessEvent(IProcessEventService processEventService)
		{
			processEventService.ProcessChunkDataEvent(ChunkPosition, _event);
		}

		public override string ToString()
		{
			return string.Format("{0}: [Position:{1}]", EventType, ChunkPosition);
		}
	}
}
