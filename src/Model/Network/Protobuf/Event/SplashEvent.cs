/*
 * Delivers splash data. Processing passes the whole splash payload to the service rather than
 * picking fields from it.
 */
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
	public class SplashEvent : ProtoEvent
	{
		private readonly pSplashEvent _event;

		public SplashEvent(pMessage message) : base(message)
		{
			if (message.splash_event != null)
				this._event = message.splash_event;
		}

		public override pMessage.Type EventType
		{
			get { return pMessage.Type.SPLASH_EVENT; }
		}

		public override void ProcessEvent(IProcessEventService processEventService)
		{
			processEventService.ProcessSplashEvent(_event);
		}
	}
}
