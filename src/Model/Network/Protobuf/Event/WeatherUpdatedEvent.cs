/*
 * Wraps an incoming weather change message as an event. The constructor keeps the
 * weather_updated_event payload, ProcessEvent forwards its state to the event service, and
 * ToString prints the event type with that state for logs.
 */
using Planet.Service.Network;
using Planet.Tools;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
    internal class WeatherUpdatedEvent : ProtoEvent
    {
        private readonly pWeatherUpdatedEvent _event;

        public WeatherUpdatedEvent(pMessage message)
            : base(message)
        {
            if (message.weather_updated_event != null)
            {
                _event = message.weather_updated_event;
            }
        }

        public override pMessage.Type EventType
        {
            get { return pMessage.Type.WEATHER_UPDATED_EVENT; }
        }

        public override void ProcessEvent(IProcessEventService processEventService)
        {
            processEventService.ProcessWeatherUpdatedEvent(_event.state);
        }

        public override bool Logging
        {
            get { return true; }
        }

        /// <summary>
        /// Gives text such as WEATHER_UPDATED_EVENT: [state: ...], with the enum name first and the
        /// state value in the brackets.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}: [state: {1}]", EventType, _event.state);
        }
    }
}
