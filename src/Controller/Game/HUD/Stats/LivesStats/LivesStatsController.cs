/*
 * Lives bar controller that uses the poisonable, animating stat behavior without changes.
 */
using Planet.View.Game.HUD.Stats.LivesStats;

namespace Planet.Controller.Game.HUD.Stats.LivesStats
{
    internal class LivesStatsController : PoisonableStatsController, ILivesStatsController
    {
        public LivesStatsController(ILivesStatsView view) : base(view)
        {
        }
    }
}
