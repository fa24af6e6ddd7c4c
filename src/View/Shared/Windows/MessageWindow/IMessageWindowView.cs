/*
 * Message window configured with a title, message text and an optional negative button label.
 */
using Uniject.Interface;

namespace Planet.View.Shared.Windows.MessageWindow
{
    public interface IMessageWindowView : IModalView
    {
        void SetParameters(string windowName, string messageText, string negativeButton = null);
    }
}
