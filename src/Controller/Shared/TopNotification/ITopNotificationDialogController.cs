/*
 * Adds a two-button notification overload whose callback gets the source and the pressed button,
 * plus a Dismissed event.
 */
using System;
using Planet.Enums.View;
using Planet.Scripts.Enums.View;

namespace Planet.Controller.Shared.TopNotification
{
    public interface ITopNotificationDialogController : ITopNotificationController
    {
        /// <summary>
        /// Unlike the base overload, this one has no enqueue or priority parameters.
        /// </summary>
        void ShowNotification(string message, string positiveButtonText, string negativeButtonText, Action<TopNotificationSource, WindowButtonType> callback,
            TopNotificationSource source = TopNotificationSource.None, object metaData = null, bool nguiFont = true,
            bool sound = true, string iconPath = null);
        
        event Action Dismissed;
    }
}
