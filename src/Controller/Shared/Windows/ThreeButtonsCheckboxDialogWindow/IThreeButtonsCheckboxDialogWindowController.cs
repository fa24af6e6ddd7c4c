/*
 * Three-button dialog that adds a checkbox. Its Closed reports the pressed button with a bool, and
 * one method opens the spawn zone restriction prompt.
 */
using System;
using Planet.Enums.View;
using Planet.Controller.Shared.Windows.ThreeButtonsDialogWindow;

namespace Planet.Controller.Shared.Windows.ThreeButtonsCheckboxDialogWindow {
    public interface IThreeButtonsCheckboxDialogWindowController : IThreeButtonsDialogWindowController {
        event Action<WindowButtonType, bool> Closed;
        void ShowSpawnZoneRestrictionDialog();
    }
}
