/*
 * Shared progress window that shows a percentage on a slider and lets the inherited back button,
 * labeled Cancel, be turned on or off.
 */
using Planet.Enums;
using Planet.Service.Localization;
using Planet.Tools;
using Planet.View.Game.Windows;
using Planet.View.UIRootInheritor;
using Uniject;
using Uniject.Impl;

namespace Planet.View.ProgressBar
{
    public class ProgressBarView : SliderView, IProgressBarView
    {
        [Specify("Background/ProgressBar")]
        private UISlider _progressBar;

        public ProgressBarView(
            [Resource("Prefabs/View/ProgressBar", ScenePath = "UI Root/Shared")] TestableGameObject obj, IUIRootInheritor uiRootInheritor,
            ILocalizationService localizationService)
            : base(obj, uiRootInheritor, localizationService)
        {
        }

        public void EnableBackButton(bool value)
        {
            BackButton.Enabled = value;
        }

        public void SetProgress(int value)
        {
            // The bar is activated on first use, so it stays hidden until progress is set.
            if (!_progressBar.gameObject.activeSelf)
                _progressBar.gameObject.SetActive(true);
            // value is a percentage: 50 gives 0.5 and 100 fills the bar, and values outside 0–100
            // are passed on unchanged; ForceUpdate then redraws the bar at once.
            _progressBar.value = value*0.01f;
            _progressBar.ForceUpdate();
        }

        protected override void UpdateLocalization()
        {
            BackButton.Text = LangResources.Windows.Cancel;
        }
    }
}
