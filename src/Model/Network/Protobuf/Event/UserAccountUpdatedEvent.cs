/*
 * Wraps an incoming user account update as an event. The constructor keeps the message's
 * user_account_updated_event payload, and ProcessEvent later hands that payload's user_account to
 * the event service.
 */
using Planet.Service.Network;
using Planet.Tools;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
    internal class UserAccountUpdatedEvent : ProtoEvent
    {
        /// <summary>
        /// Left null when the message carries no user_account_updated_event payload.
        /// </summary>
        private readonly pUserAccountUpdatedEvent _event;

        public UserAccountUpdatedEvent(pMessage message)
            : base(message)
        {
            if (message.user_account_updated_event != null)
            {
                _event = message.user_account_updated_event;
            }
        }

        public override pMessage.Type EventType
        {
            get { return pMessage.Type.USER_ACCOUNT_UPDATED_EVENT; }
        }

        public override bool Logging
        {
            get { return true; }
        }

        public override void ProcessEvent(IProcessEventService processEventService)
        {
            processEventService.ProcessUserAccountUpdatedEvent(_event.user_account);
        }
    }
}
