/*
 * Carries a server tick counter. Like PingEvent, it runs at Normal priority instead of the
 * MainThread default. Processing passes the tick value to the service, and the event is logged
 * with it.
 */
using Planet.Enums.Thread;
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
	internal class UpdateTickEvent : ProtoEvent
	{
		/// <summary>
		/// Null unless the message includes the update-tick payload; ProcessEvent and ToString both
		/// read tick from it.
		/// </summary>
		private readonly pUpdateTickEvent _event;

		public UpdateTickEvent(pMessage message) : base(message)
		{
			if (message.update_tick_event != null)
				this._event = message.update_tick_event;
		}

        public override Priority EventPriority
        {
            get { return global::Planet.Enums.Thread.Priority.Normal; }
        }

        public override pMessage.Type EventType
		{
			get { return pMessage.Type.UPDATE_TICK_EVENT; }
		}

        public override bool Logging
        {
            get { return true; }
        }

        public override void ProcessEvent(IProcessEventService processEventService)
		{
			processEventService.ProcessUpdateTickEvent(_event.tick);
        }

        public override string ToString()
        {
            return string.Format("{0}: [tick:{1}]", EventType, _event.tick);
        }
    }
}
