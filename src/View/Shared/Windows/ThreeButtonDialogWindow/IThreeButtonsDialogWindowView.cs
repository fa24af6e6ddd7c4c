/*
 * Dialog with a third, neutral button. All three button texts default to null, and it is laid out
 * by the nested ThreeButtonsDialogWindowView.Configuration.
 */
using Planet.View.Shared.Windows.DialogWindow;
using Uniject.Interface;

namespace Planet.View.Shared.Windows.ThreeButtonDialogWindow
{
    public interface IThreeButtonsDialogWindowView : IDialogWindowView
    {
        void SetConfiguration(ThreeButtonsDialogWindowView.Configuration configuration);
        void SetParameters(string windowName, string messageText, string positiveButton = null, string negativeButton = null, string neutralButton = null);
    }
}
