/*
 * Shows top-of-screen notifications, friendship notices and two-button dialogs. Clicks are
 * reported with their source and metadata, and DeadAreas exposes the screen rectangles in use.
 */
using Planet.Scripts.Enums.View;
using System;
using UnityEngine;

namespace Planet.Service.TopNotification
{
    public interface ITopNotificationService
    {
        event Action<TopNotificationSource, object> TopNotificationClicked;

        event Action WidgetChanged;

        Rect[] DeadAreas { get; }

        void Close();

        /// <summary>
        /// friendId defaults to long.MinValue.
        /// </summary>
        void ShowFriendshipNotification(string message, long friendId = long.MinValue, bool nguiFont = true,
            bool enqueue = true);

        /// <summary>
        /// By default there is no source, no metadata, the NGUI font, enqueuing, sound, no priority
        /// and an empty icon path.
        /// </summary>
        void ShowNotification(string notification, TopNotificationSource source = TopNotificationSource.None,
            object metaData = null, bool nguiFont = true, bool enqueue = true, bool sound = true, bool priority = false, string iconPath = "");

        /// <summary>
        /// The callback receives a source and a WindowButtonType. iconPath defaults to null here
        /// but to an empty string in ShowNotification.
        /// </summary>
        void ShowNotificationDialog(string message, string positiveButtonText, string negativeButtonText,
            Action<TopNotificationSource, Planet.Enums.View.WindowButtonType> callback,
            TopNotificationSource source = TopNotificationSource.None, object metaData = null,
            bool nguiFont = true, bool sound = true, string iconPath = null);
    }
}
