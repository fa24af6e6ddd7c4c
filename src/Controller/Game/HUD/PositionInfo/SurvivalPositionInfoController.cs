/*
 * Survival position-info controller that adds nothing to the shared forwarding in
 * PositionInfoController.
 */
using Planet.View.Game.HUD.Position;

namespace Planet.Controller.Game.HUD.PositionInfo
{
	internal class SurvivalPositionInfoController : PositionInfoController, ISurvivalPositionInfoController
	{
		public SurvivalPositionInfoController(ISurvivalPositionInfoView view) : base(view)
		{
		}
	}
}
