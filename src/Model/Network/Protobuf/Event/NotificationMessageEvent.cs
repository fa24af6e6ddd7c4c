/*
 * Wraps a server notification message. Processing passes only its text field to the event service,
 * and unlike the base default it is flagged for logging, printing that text.
 */
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
	internal class NotificationMessageEvent : ProtoEvent
	{
		/// <summary>
		/// Copied from the message in the constructor. It stays null when the message carries no
		/// notification payload.
		/// </summary>
		readonly pNotificationMessageEvent _event;

		public NotificationMessageEvent(pMessage message) : base(message)
		{
			if (message.notification_message_event != null)
				this._event = message.notification_message_event;
		}

		public override pMessage.Type EventType
		{
			get { return pMessage.Type.NOTIFICATION_MESSAGE_EVENT; }
		}

        public override bool Logging
        {
            get { return true; }
        }

        public override void ProcessEvent(IProcessEventService processEventService)
		{
			processEventService.ProcessNotificationMessageEvent(this._event.message);
		}

        public override string ToString()
        {
            return string.Format("{0}: [message: {1}]", EventType, _event.message);
        }
    }
}
