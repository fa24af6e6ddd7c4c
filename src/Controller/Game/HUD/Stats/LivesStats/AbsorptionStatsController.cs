/*
 * Absorption stats controller that, like armor, calls the base show only for a nonzero current
 * value and otherwise leaves the view untouched.
 */
using Planet.View.Game.HUD.Stats.LivesStats;

namespace Planet.Controller.Game.HUD.Stats.LivesStats
{
	internal class AbsorptionStatsController : StatsController, IAbsorptionStatsController
	{
		public AbsorptionStatsController(IAbsorptionStatsView view) : base(view)
		{
		}
		
		public override void ShowView()
		{
			// See ArmorStatsController.ShowView comments
			if (CurrentValue != 0) base.ShowView();
		}
	}
}
