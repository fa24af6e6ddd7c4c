/*
 * Animating stats controller whose value can also carry highlight and poison flags.
 */
using Planet.View.Game.HUD.Stats;

namespace Planet.Controller.Game.HUD.Stats
{
    public class PoisonableStatsController : AnimatingControllerBase, IPoisonableStatsController
    {
        private IPoisonableStatsBase _view;

        public PoisonableStatsController(IPoisonableStatsBase view) : base(view)
        {
            _view = view;
        }

        /// <summary>
        /// Adds highlight and poison flags; the inherited SetValue(int) remains and passes only the
        /// value.
        /// </summary>
        public void SetValue(int val, bool highLighted, bool isPoisoned = false)
        {
            _view.SetValue(val, highLighted, isPoisoned);
        }
    }
}
