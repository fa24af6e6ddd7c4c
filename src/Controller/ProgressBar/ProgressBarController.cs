/*
 * Shows a progress bar with slides of tips. Each ShowView resets it: the slides are set up for the
 * last played global game type, the back button and Escape are turned off, progress goes to zero
 * and a slide is set. The last shown tip is kept in the options service.
 */
using System.Collections.Generic;
using Planet.Controller.Slider;
using Planet.Service.Options;
using Planet.View;
using Planet.View.ProgressBar;
using Planet.Controller.Shared.AdsTools;

namespace Planet.Controller.ProgressBar
{
    internal class ProgressBarController : SliderController, IProgressBarController
    {
        public ProgressBarController(IViewStack viewStack, IAdsToolsController adsToolsController,
            IProgressBarView view, IOptionsService optionsService)
            : base(viewStack, adsToolsController, view)
        {
            _view = view;
            _optionsService = optionsService;

            ShowsCloseAdsButton = false;
        }

        private readonly IOptionsService _optionsService;
        private readonly IProgressBarView _view;

        private bool _processEscape;

        protected override int LastShownSlide
        {
            get { return _optionsService.Options.LastShownTip; }
            set { _optionsService.SetLastShownTip(value); }
        }
        public int ProgressBarValue { get; set; }

        public override void ShowView(bool nonStackable)
        {
            Initialize(new List<Enums.GlobalGameType> { _optionsService.Options.LastGlobalGameType });
            EnableBackButton(false);
            SetProgress(0);
            SetSlide(true);
            base.ShowView(nonStackable);
        }
        public void ChangeProgress(int diff)
        {
            // Progress is relative and not clamped: at 30, ChangeProgress(15) sets 45.
            SetProgress(ProgressBarValue + diff);
        }
        public void EnableBackButton(bool value = true)
        {
            _view.EnableBackButton(value);
            // The back button and Escape are switched together here; ProcessEscapePress changes
            // only Escape.
            _processEscape = value;
        }
        public void ProcessEscapePress(bool state)
        {
            _processEscape = state;
        }
        public void SetProgress(int value)
        {
            ProgressBarValue = value;
            _view.SetProgress(value);
        }
        public void Show()
        {
            ShowView(true);
        }
        protected override void OnEscapePressed()
        {
            // Escape closes the bar only while it is allowed, and ShowView turns that off.
            if (_processEscape)
            {
                Close();
            }
        }
    }
}
