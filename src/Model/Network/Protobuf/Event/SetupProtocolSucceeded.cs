/*
 * Reports accepted protocol setup and forwards protocol_settings to the service. It is flagged for
 * logging but keeps the default ToString, which yields the type's full name.
 */
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
	internal class SetupProtocolSucceeded : ProtoEvent
	{
		/// <summary>
		/// Null unless the message includes the setup-succeeded payload.
		/// </summary>
		private readonly pSetupProtocolSucceededEvent _event;

		public SetupProtocolSucceeded(pMessage message) : base(message)
		{
			if (message.setup_protocol_succeeded_event != null)
				this._event = message.setup_protocol_succeeded_event;
		}

		public override pMessage.Type EventType
		{
			get { return pMessage.Type.SETUP_PROTOCOL_SUCCEEDED_EVENT; }
		}

        public override bool Logging
        {
            get { return true; }
        }

        public override void ProcessEvent(IProcessEventService processEventService)
		{
			processEventService.ProcessSetupProtocolSucceededEvent(_event.protocol_settings);
		}
	}
}
