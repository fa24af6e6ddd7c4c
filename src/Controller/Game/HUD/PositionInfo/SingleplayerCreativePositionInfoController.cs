/*
 * Single-player creative position info: the frame is set up without map support at construction,
 * and later SetMapSupport calls are ignored.
 */
using Planet.View.Game.HUD.Position;

namespace Planet.Controller.Game.HUD.PositionInfo
{
	internal class SingleplayerCreativePositionInfoController : CreativePositionInfoController, ISingleplayerCreativePositionInfoController
	{
		public SingleplayerCreativePositionInfoController(ICreativePositionInfoView view) : base(view)
		{
			view.PositionFrameInitialize(false);
		}

		public override void SetMapSupport(bool supported)
		{
		}
	}
}
