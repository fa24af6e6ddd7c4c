/*
 * A three-button dialog shown with an update urgency and localized server text. Closed returns the
 * button together with that urgency.
 */
using System;
using Planet.Controller.Shared.Windows.DialogWindow;
using Planet.Controller.Shared.Windows.ThreeButtonsDialogWindow;
using Planet.Enums;
using Planet.Enums.View;
using Planet.Model.View.GameConfiguration;

namespace Planet.Controller.MainMenu.UpdateWindow
{
    public interface IUpdateWindowController :  IThreeButtonsDialogWindowController
    {
        void Show(ClientUpdateUrgency clientUpdateUrgency, LocalizationCaptions serverUpdateInfo);
        event Action<WindowButtonType, ClientUpdateUrgency> Closed;
    }
}
