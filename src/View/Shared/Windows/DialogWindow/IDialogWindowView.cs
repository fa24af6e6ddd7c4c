/*
 * Two-button dialog built on the message window. Its button texts default to null, and Closed
 * passes a WindowButtonType.
 */
using System;
using Planet.Enums.View;
using Planet.View.Shared.Windows.MessageWindow;
using Uniject.Interface;

namespace Planet.View.Shared.Windows.DialogWindow
{
    public interface IDialogWindowView : IMessageWindowView
    {
        event Action<WindowButtonType> Closed;

        void SetParameters(string windowName, string messageText, string positiveButton = null, string negativeButton = null);
    }
}
