/*
 * Dialog with a checkbox. SetParameters adds the checkbox text to the dialog fields, and the
 * checkbox state is read through the bool Value.
 */
using Planet.View.Shared.Windows.DialogWindow;
using Planet.View.Shared.Windows.MessageWindow;
using Uniject.Interface;

namespace Planet.View.Shared.Windows.DialogCheckboxWindow
{
    public interface IDialogCheckboxWindowView : IDialogWindowView
    {
        bool Value { get; }

        void SetParameters(string windowName, string messageText, string checkboxText, string positiveButton = null, string negativeButton = null);
    }
}
