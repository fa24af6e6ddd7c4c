/*
 * Stats controller whose view can be animated: PlayAnimation starts the view animation on request.
 */
using Planet.View.Game.HUD.Stats;

namespace Planet.Controller.Game.HUD.Stats
{
	public class AnimatingControllerBase : StatsController, IAnimatingStatsController
	{
		private readonly IAnimatingStatsBase _view;

		public AnimatingControllerBase(IAnimatingStatsBase view) : base(view)
		{
			_view = view;
		}

		public void PlayAnimation()
		{
			_view.PlayAnimation();
		}

		public override void ShowView()
		{
			base.ShowView();
			// The rewind runs after the base show, so each freshly shown view starts its animation
			// from the beginning.
			_view.RewindAnimation();
		}
	}
}
