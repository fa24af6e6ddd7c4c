/*
 * Top notifications with a queue that can be closed and stopped, or resumed. Clicks return the
 * source and metadata, and WidgetChanged accompanies the DeadArea.
 */
using System;
using Planet.Scripts.Enums.View;
using UnityEngine;

namespace Planet.Controller.Shared.TopNotification
{
    public interface ITopNotificationController : IViewController
    {
        Rect DeadArea { get; }
        event Action WidgetChanged;
        bool IsShowingNotification { get; }
        
        void CloseAndStopQueue();
        void ResumeQueue();
        /// <summary>
        /// By default the notification is enqueued, plays sound, uses the NGUI font, has no
        /// priority and has no icon.
        /// </summary>
        void ShowNotification(string message, TopNotificationSource source = TopNotificationSource.None, object metaData = null, bool nguiFont = true,
            bool enqueue = true, bool sound = true, bool priority = false, string iconPath = null);
        event Action<TopNotificationSource, object> Clicked;
    }
}
