/*
 * Hunger bar controller that uses the poisonable stat behavior unchanged: value with highlight and
 * poison flags, plus animation.
 */
using Planet.View.Game.HUD.Stats.HungerStats;

namespace Planet.Controller.Game.HUD.Stats.HungerStats
{
	internal class HungerStatsController : PoisonableStatsController, IHungerStatsController
	{
		public HungerStatsController(IHungerStatsView view) : base(view)
		{
		}
	}
}
