/*
 * Shows the rating dialog without ads. On close, it hands the pressed button and the view's
 * current rating to a single subscriber, then resets the slider for the next showing.
 */
using System;
using Planet.Controller.Shared.AdsTools;
using Planet.Controller.Shared.Windows.DialogWindow;
using Planet.Enums.View;
using Planet.View;
using Planet.View.Shared.Windows.RateUsWindowView;

namespace Planet.Controller.Shared.Windows.RateUsWindow
{
    public class RateUsWindowController : DialogWindowController, IRateUsWindowController
    {
        private readonly IRateUsWindowView _view;

        public RateUsWindowController(IViewStack viewStack, IRateUsWindowView view, IModalViewStack modalViewStack, IAdsToolsController adsToolsController)
            : base(viewStack, view, modalViewStack, adsToolsController)
        {
            _view = view;
        }

        protected override bool ShowAds
        {
            get { return false; }
        }

        private Action<WindowButtonType, int> _closed;

        /// <summary>
        /// Hides the base Closed event; adding a handler drops any earlier one, so only the latest
        /// subscriber gets the rating.
        /// </summary>
        public new event Action<WindowButtonType, int> Closed
        {
            add
            {
                _closed = null;
                _closed += value;
            }

            remove { _closed -= value; }
        }

        public void ShowRateUsDialog()
        {
            ShowView();
        }

        protected override void ViewOnClosed(WindowButtonType windowButtonType)
        {
            base.ViewOnClosed(windowButtonType);
            // The rating is read after the base close handling and before ResetSliderValue runs.
            OnClosed(windowButtonType, _view.Value);
            _view.ResetSliderValue();
        }

        private void OnClosed(WindowButtonType windowButtonType, int rating)
        {
            if (_closed != null)
            {
                _closed(windowButtonType, rating);
            }
        }
    }
}
