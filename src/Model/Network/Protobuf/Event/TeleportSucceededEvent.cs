/*
 * Reports a completed teleport. Processing passes the new player_position to the service, and the
 * log line formats that position with the ConvertToString extension.
 */
using Planet.Service.Network;
using Planet.Tools.Extensions;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
	internal class TeleportSucceededEvent : ProtoEvent
	{
		/// <summary>
		/// Null when the message lacks the teleport-succeeded payload; ProcessEvent and ToString
		/// both read player_position from it.
		/// </summary>
		private readonly pTeleportSucceededEvent _event;

		public TeleportSucceededEvent(pMessage message) : base(message)
		{
			if (message.teleport_succeeded_event != null)
				this._event = message.teleport_succeeded_event;
		}

		public override pMessage.Type EventType
		{
			get { return pMessage.Type.TELEPORT_SUCCEEDED_EVENT; }
		}

        public override bool Logging
        {
            get { return true; }
        }

        public override void ProcessEvent(IProcessEventService processEventService)
        {
            processEventService.ProcessTeleportSucceededEvent(_event.player_position);
        }

        public override string ToString()
        {
            return string.Format("{0}: [chunk_position: {1}]", EventType, _event.player_position.ConvertToString());
        }
    }
}
