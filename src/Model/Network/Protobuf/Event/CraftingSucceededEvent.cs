/*
 * Stands for successful crafting. It reads no payload and, when processed, calls the service's
 * crafting-succeeded handler with no arguments.
 */
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
	public class CraftingSucceededEvent : ProtoEvent
	{
		public CraftingSucceededEvent(pMessage message)
			: base(message)
		{ }

		public override pMessage.Type EventType
		{
			get { return pMessage.Type.CRAFTING_SUCCEEDED_EVENT; }
		}

    public override void ProcessEvent(IProcessEventService processEventService)
		{
			processEventService.ProcessCraftingSucceededEvent();
		}
	}
}
