/*
 * Captures the join-map-succeeded part of an incoming pMessage and passes the player record and
 * tick to the service's join-map-succeeded handler. Logging is on, and ToString converts the
 * player's position with Chunk.ToWorldPosition before printing it with the tick.
 */
using System;
using Planet.Service.Network;
using Planet.Tools;
using Planet.Model.Map;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
	public class JoinMapSucceeded : ProtoEvent
	{
		private readonly pJoinMapSucceededEvent _event;

		public JoinMapSucceeded(pMessage message)
			: base(message)
		{
			if (message.join_map_succeeded_event != null)
			{
				_event = message.join_map_succeeded_event;
			}
		}

		public override pMessage.Type EventType
		{
			get { return pMessage.Type.JOIN_MAP_SUCCEEDED_EVENT; }
		}

		public override bool Logging
		{
      get { return true; }
		}

		public override void ProcessEvent(IProcessEventService processEventService)
		{
			processEventService.ProcessJoinMapSucceeded(_event.player, _event.tick);
		}

		public override string ToString()
		{
			return String.Format("{0}: [player_position:{1}, tick:{2}]", EventType, Chunk.ToWorldPosition(_event.player.position), _event.tick);
		}
	}
}
