/*
 * Rate-us dialog whose Closed event reports the pressed button together with an int.
 */
using Planet.Controller.Shared.Windows.DialogWindow;
using Planet.Enums.View;
using System;

namespace Planet.Controller.Shared.Windows.RateUsWindow {
    public interface IRateUsWindowController : IDialogWindowController {
        event Action<WindowButtonType, int> Closed;

        void ShowRateUsDialog();
    }
}
