/*
 * Dialog with a text input. SetParameters fills the title, message, initial text and buttons;
 * maxChars defaults to 0, and focus and the TrueType font both default to off. Validation symbols
 * are passed as a params char array.
 */
using Planet.Enums.View;
using Planet.Tools.NGUIExtensions;
using Planet.View.Shared.Windows.DialogWindow;
using Planet.View.Shared.Windows.MessageWindow;
using Uniject.Interface;

namespace Planet.View.Shared.Windows.InputWindow
{
    public interface IInputWindowView : IDialogWindowView
    {
        string InputText { get; }
        UIInputAdvanced Input { get; }

        void SetValidationSymbols(params char[] validationSymbols);
        void SetParameters(string windowName, string message, string inputText, string positiveButton, string negativeButton, int maxChars = 0, bool focus = false, bool trueTypeFont = false);
    }
}
