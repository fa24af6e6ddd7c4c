using Planet.Controller;
using Planet.Service.Localization;
using Planet.View.Shared.Windows;
using Planet.View.UIRootInheritor;
using Uniject;
using Uniject.Impl;

namespace Planet.View.Shared.SpinnerView
{
    /// <summary>
    /// Modal wait window: a title over a turning spinner. A cancel button, when one is asked for,
    /// appears only after the wait has lasted the given seconds.
    /// </summary>
    public class SpinnerView : ModalView, ISpinnerView
    {
        private const long MillisecondsInSecond = 1000;

        [Specify("Spinner", CreateIfMissing = true)]
        private Spinner _spinner;

        private readonly IDelayedStartLauncher _delayedStartLauncher;

        /// <summary>
        /// Counts the waits, so the timer of an earlier one cannot show the button of a later one.
        /// </summary>
        private int _waitNumber;

        public SpinnerView([Resource("Prefabs/View/Shared/Spinner", ScenePath = "UI Root/ModalWindowsPanel")] TestableGameObject obj,
            IUIRootInheritor uiRoot, IDelayedStartLauncher delayedStartLauncher, ILocalizationService localizationService)
            : base(obj, uiRoot, localizationService)
        {
            _delayedStartLauncher = delayedStartLauncher;
        }

        public void SetParameters(string title, long waitSeconds, string cancelButtonText = null)
        {
            SetParameters(title, cancelButtonText);
            NegativeButton.Enabled = false;

            int waitNumber = ++_waitNumber;
            if (cancelButtonText != null)
            {
                _delayedStartLauncher.PerformAction(() =>
                {
                    if (waitNumber == _waitNumber && IsShown)
                    {
                        NegativeButton.Enabled = true;
                    }
                }, waitSeconds * MillisecondsInSecond);
            }
        }

        public override void Show()
        {
            base.Show();
            _spinner.Start();
        }

        public override void Close()
        {
            _spinner.Stop();
            ++_waitNumber;
            base.Close();
        }
    }
}
