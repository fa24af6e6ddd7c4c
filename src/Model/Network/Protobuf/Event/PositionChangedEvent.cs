/*
 * Carries a new player position from the server. Processing hands player_position to the service,
 * and the log line formats it with the ConvertToString extension.
 */
using Planet.Service.Network;
using Planet.Tools.Extensions;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
	internal class PositionChangedEvent : ProtoEvent
	{
		/// <summary>
		/// Null unless the message includes the position-changed payload; both ProcessEvent and
		/// ToString read from it.
		/// </summary>
		private readonly pPositionChangedEvent _event;

		public PositionChangedEvent(pMessage message) : base(message)
		{
			if (message.position_changed_event != null)
				this._event = message.position_changed_event;
		}

		public override pMessage.Type EventType
		{
			get { return pMessage.Type.POSITION_CHANGED_EVENT; }
		}

		public override void ProcessEvent(IProcessEventService processEventService)
		{
			processEventService.ProcessPositionChangedEvent(_event.player_position);
		}

        public override bool Logging
        {
            get { return true; }
        }

        public override string ToString()
        {
            return string.Format("{0}: [{1}]", EventType, _event.player_position.ConvertToString());
        }
    }
}
