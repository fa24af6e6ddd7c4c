/*
 * Captures the map-rejoined part of an incoming pMessage and passes the player record, the
 * subscribed chunk positions and the tick to the service's map-rejoined handler. Logging is on,
 * and ToString summarises all three.
 */
using System.Collections.Generic;
using Planet.Service.Network;
using Planet.Tools.Map;
using Planet.Model.Map;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
	internal class MapRejoinedEvent : ProtoEvent
	{
		private readonly pMapRejoinedEvent _event;

		public MapRejoinedEvent(pMessage message)
			: base(message)
		{
			if (message.map_rejoined_event != null)
			{
				_event = message.map_rejoined_event;
			}
		}

		public override pMessage.Type EventType
		{
			get { return pMessage.Type.MAP_REJOINED_EVENT; }
		}

		public override bool Logging
		{
      get { return true; }
		}

		public override void ProcessEvent(IProcessEventService processEventService)
		{
			processEventService.ProcessMapRejoinedEvent(_event.player, _event.subscribed_chunks, _event.tick);
		}

		public override string ToString()
		{
			List<pChunkPosition> chunks = _event.subscribed_chunks;
			string[] points = new string[chunks.Count];
			// Each chunk becomes "x,z" and the parts are joined with " ; ", so (1,2) and (3,4)
			// print as 1,2 ; 3,4.
			for (int i = 0; i < chunks.Count; i++)
			{
				pChunkPosition item = chunks[i];
				points[i] = string.Format("{0},{1}", item.x, item.z);
			}
			string delimiter = " ; ";
			string pointsString = string.Join(delimiter, points);
			// The player's stored position is turned into a world position, then a map vector,
			// then its chunk, so only the chunk is printed.
			return string.Format("{0}: [player_position:{1}, tick:{2}, positions:{3}]", EventType,
				Chunk.ToChunkPosition(Vector3i.Unity2MapPosition(Chunk.ToWorldPosition(_event.player.position))), _event.tick, pointsString);
		}
	}
}
