/*
 * Base for every incoming protocol event. Its constructor rejects a message whose type differs
 * from the subclass's EventType, and subclasses add processing plus optional priority, logging and
 * task-type overrides.
 */
using Planet.Enums.Thread;
using Planet.Model.Network.Protobuf.Exception;
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
	public abstract class ProtoEvent
	{
		public abstract pMessage.Type EventType { get; }

		public abstract void ProcessEvent(IProcessEventService processEventService);

		protected ProtoEvent(pMessage message)
		{
			// EventType is called here before subclass fields are set. This works because the
			// overrides return constants. On a mismatch this throws and Message is never assigned.
			if (message.type != EventType)
				throw new IllegalActionException(string.Format("set message {0} is not {1} type", message.type,EventType));

			Message = message;
		}

        public virtual Priority EventPriority
        {
            get { return Priority.MainThread; }
        }

        public virtual bool Logging
        {
            get { return false; }
        }

        public virtual TaskType TaskType
        {
            get { return TaskType.Default; }
        }

        public pMessage Message { get; protected set; }
    }
}
