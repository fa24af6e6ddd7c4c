/*
 * Reports that protocol setup was refused. Processing passes the error code and market_url from
 * the payload to the service, and both appear in the log line.
 */
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
	internal class SetupProtocolFailed : ProtoEvent
	{
		/// <summary>
		/// Null unless the message includes the setup-failed payload.
		/// </summary>
		private readonly pSetupProtocolFailedEvent _event;

		public SetupProtocolFailed(pMessage message) : base(message)
		{
			if (message.setup_protocol_failed_event != null)
				this._event = message.setup_protocol_failed_event;
		}

		public override pMessage.Type EventType
		{
			get { return pMessage.Type.SETUP_PROTOCOL_FAILED_EVENT; }
		}

        public override bool Logging
        {
            get { return true; }
        }

        public override void ProcessEvent(IProcessEventService processEventService)
		{
			processEventService.ProcessSetupProtocolFailed(_event.error_code, _event.market_url);
        }

        public override string ToString()
        {
            return string.Format("{0}: [error_code:{1}, market_url:{2}]", EventType, _event.error_code, _event.market_url);
        }
    }
}
