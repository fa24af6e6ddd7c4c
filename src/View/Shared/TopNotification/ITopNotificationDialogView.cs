/*
 * Internal notification with positive and negative button texts. Its Clicked carries a
 * WindowButtonType and hides the parameterless Clicked it inherits.
 */
using System;
using Planet.Enums.View;
using Uniject.Interface;

namespace Planet.View.Shared.TopNotification
{
    interface ITopNotificationDialogView : ITopNotificationView
    {
        event Action<WindowButtonType> Clicked;
        void SetParameters(string positiveButtonText, string negativeButtonText);
    }
}
