/*
 * Reports a rejected player move. The service receives the event itself, and the event is logged
 * with its error code and rollback position.
 */
using Planet.Model.Map;
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
	public class PlayerMoveFailedEvent : ProtoEvent
	{
		private readonly pPlayerMoveFailedEvent _event;


		public PlayerMoveFailedEvent(pMessage message) : base(message)
		{
			if (message.player_move_failed_event != null)
				this._event = message.player_move_failed_event;
		}

		public override pMessage.Type EventType
		{
			get { return pMessage.Type.PLAYER_MOVE_FAILED_EVENT; }
		}

        public override bool Logging
        {
            get { return true; }
        }

        public override void ProcessEvent(IProcessEventService processEventService)
		{
			processEventService.ProcessPlayerMoveFailedEvent(this);
		}

        public override string ToString()
        {
            // rollback_position is converted with Chunk.ToWorldPosition before formatting, so the
            // log shows the converted position rather than the raw protocol value.
            return string.Format("{0}: [error_code:{1}, rollback_position:{2}]", EventType, _event.error_code, Chunk.ToWorldPosition(_event.rollback_position));
        }
    }
}
