/*
 * A dialog with a checkbox whose Closed adds the checkbox bool to the button type.
 */
using System;
using Planet.Controller.Shared.Windows.DialogWindow;
using Planet.Enums.View;

namespace Planet.Controller.Shared.Windows.DialogCheckboxWindow
{
    public interface IDialogCheckboxWindowController : IDialogWindowController
    {
        event Action<WindowButtonType,bool> Closed;
        void ShowSpawnZoneSurvivalRestrictionDialog();
        void ShowChangesRollbackDialog(string ttlValue);
    }
}
