using System;
using Planet.Enums.View;
using Planet.View.Game.Windows.InteractableView;
using Planet.View.Game.Windows.InteractableView.OffsettableView;
using Uniject.Interface;

namespace Planet.View.Shared.TopNotification
{
    /// <summary>
    /// Top notification with positive and negative buttons.
    /// </summary>
    interface ITopNotificationDialogView : ITopNotificationView
    {
        event Action<WindowButtonType> Clicked;
        void SetParameters(string positiveButtonText, string negativeButtonText);
    }
}
