/*
 * Captures the explosion part of an incoming pMessage, turns Logging on, and hands the whole
 * payload to the service's explosion handler. ToString prints the position through ConvertToString
 * along with the power.
 */
using Planet.Service.Network;
using Planet.Tools.Extensions;
using protocol;
using System;

namespace Planet.Model.Network.Protobuf.Event
{

	public class ExplosionEvent : ProtoEvent
	{
		private readonly pExplosionEvent _event;

		public ExplosionEvent(pMessage message)
			: base(message)
		{
			if (message.explosion_event != null)
			{
				_event = message.explosion_event;
			}
		}

		public override pMessage.Type EventType
		{
			get { return pMessage.Type.EXPLOSION_EVENT; }
		}

		public override void ProcessEvent(IProcessEventService processEventService)
		{
			processEventService.ProcessExplosionEvent(_event);
		}

		public override bool Logging
		{
			get { return true; }
		}

		public override string ToString()
		{
			// When the optional power is not set, -1 is printed in its place.
			return string.Format("{0}: [position:{1}; power:{2}]", EventType, _event.position.ConvertToString(),
				_event.powerSpecified ? _event.power : -1);
		}
	}
}
