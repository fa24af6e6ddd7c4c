/*
 * Oxygen stats controller that uses the plain StatsController behavior without animation or poison
 * state.
 */
using Planet.View.Game.HUD.Stats.OxygenStats;

namespace Planet.Controller.Game.HUD.Stats.OxygenStats
{
	internal class OxygenStatsController : StatsController, IOxygenStatsController
	{
		public OxygenStatsController(IOxygenStatsView view) : base(view)
		{
		}
	}
}
