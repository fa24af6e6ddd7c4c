/*
 * Creative-mode use-block action with no effect: Process ignores the action and always returns
 * null, so no chunk is reported.
 */
using System.Collections.Generic;
using Planet.Service.Network;
using Planet.Tools.Map;
using protocol;

namespace Planet.Service.Singleplayer.ActionProcessor
{
	internal class CreativeUseBlockProcess : BaseActionProcess
	{
		public CreativeUseBlockProcess(IProcessEventService processEventService) : base(processEventService)
		{
		}

		public override List<Vector2i> Process(ProtoAction action)
		{
			return null;
		}
	}
}
