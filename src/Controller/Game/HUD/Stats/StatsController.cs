/*
 * Base for HUD stat widgets: reads the current value from the view, passes scale and value changes
 * to it and exposes its UI widget. On release, it adds the view to the returned releasables and
 * drops its own reference.
 */
using System.Collections.Generic;
using Planet.View.Game.HUD.Stats;
using Uniject.Interface;

namespace Planet.Controller.Game.HUD.Stats
{
    public abstract class StatsController : ViewController, IStatsController
    {
        private IStatsViewBase _view;

        protected StatsController(IStatsViewBase view) : base(view)
        {
            _view = view;
        }

        public int CurrentValue
        {
            get { return _view.CurrentValue; }
        }

        public UIWidget Widget
        {
            // Reads through the base View rather than _view, so it does not depend on the field
            // that Release clears.
            get { return ((IStatsViewBase) View).Widget; }
        }

        public void SetScale(int freeSize)
        {
            _view.SetScale(freeSize);
        }

        public void SetValue(int value)
        {
            _view.SetValue(value);
        }
        
        public override IList<IReleasable> Release()
        {
            IList<IReleasable> releasables = base.Release();
            releasables.Add(_view);
            // After this point CurrentValue, SetScale and SetValue cannot be used.
            _view = null;
            return releasables;
        }
    }
}
