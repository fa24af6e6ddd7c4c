/*
 * Captures the bonus-granted part of an incoming pMessage and hands the whole payload, not single
 * fields, to the service's bonus-granted handler. Logging is on, and ToString shows the bonus type
 * and amount.
 */
using Planet.Service.Network;
using Planet.Tools;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
	internal class BonusGrantedEvent : ProtoEvent
	{
		private readonly pBonusGrantedEvent _event;

		public BonusGrantedEvent(pMessage message)
			: base(message)
		{
			if (message.bonus_granted_event != null)
			{
				_event = message.bonus_granted_event;
			}
		}

		public override pMessage.Type EventType
		{
			get { return pMessage.Type.BONUS_GRANTED_EVENT; }
		}

		public override void ProcessEvent(IProcessEventService processEventService)
		{
			processEventService.ProcessBonusGrantedEvent(_event);
		}

		public override bool Logging
		{
			get { return true; }
		}

		public override string ToString()
		{
			return string.Format("BonusGrantedEvent. type: {0}; ammount: {1}", _event.type, _event.amount);
		}
	}
}
