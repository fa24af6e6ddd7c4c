using System;
using Planet.Controller.Shared.TopNotification;
using Planet.Enums.View;
using Planet.Scripts.Enums.View;
using UnityEngine;

namespace Planet.Service.TopNotification
{
    /// <summary>
    /// The notifications shown at the top of the screen: plain ones, which queue up, and ones
    /// that ask a question. While a question is shown the queue waits, and it goes on once the
    /// question is answered or dismissed.
    /// </summary>
    public class TopNotificationService : ITopNotificationService
    {
        private readonly ITopNotificationController _notificationController;
        private readonly ITopNotificationDialogController _dialogController;

        public TopNotificationService(ITopNotificationController notificationController,
            ITopNotificationDialogController dialogController)
        {
            _notificationController = notificationController;
            _dialogController = dialogController;
            _notificationController.Clicked += OnTopNotificationClicked;
            _notificationController.WidgetChanged += OnWidgetChanged;
            _dialogController.WidgetChanged += OnWidgetChanged;
            _dialogController.Dismissed += DialogControllerOnDismissed;
        }

        public event Action<TopNotificationSource, object> TopNotificationClicked;

        public event Action WidgetChanged;

        /// <summary>
        /// The screen areas the notifications cover, where touches are not the game's.
        /// </summary>
        public Rect[] DeadAreas
        {
            get { return new[] {_notificationController.DeadArea, _dialogController.DeadArea}; }
        }

        public void Close()
        {
            _notificationController.Close();
            _dialogController.Close();
        }

        /// <summary>
        /// The friend's id goes with the notification, so a click on it can lead to the friend.
        /// </summary>
        public void ShowFriendshipNotification(string message, long friendId = long.MinValue, bool nguiFont = true,
            bool enqueue = true)
        {
            _notificationController.ShowNotification(message, TopNotificationSource.Friendship, friendId, nguiFont, enqueue);
        }

        public void ShowNotification(string notification, TopNotificationSource source = TopNotificationSource.None,
            object metaData = null, bool nguiFont = true, bool enqueue = true, bool sound = true, bool priority = false,
            string iconPath = "")
        {
            _notificationController.ShowNotification(notification, source, metaData, nguiFont, enqueue, sound, priority, iconPath);
        }

        public void ShowNotificationDialog(string message, string positiveButtonText, string negativeButtonText,
            Action<TopNotificationSource, WindowButtonType> callback,
            TopNotificationSource source = TopNotificationSource.None, object metaData = null,
            bool nguiFont = true, bool sound = true, string iconPath = null)
        {
            _notificationController.CloseAndStopQueue();
            _dialogController.ShowNotification(message, positiveButtonText, negativeButtonText, callback, source, metaData,
                nguiFont, sound, iconPath);
        }

        private void DialogControllerOnDismissed()
        {
            _notificationController.ResumeQueue();
        }

        private void OnTopNotificationClicked(TopNotificationSource source, object metaData)
        {
            Action<TopNotificationSource, object> handler = TopNotificationClicked;
            if (handler != null)
            {
                handler(source, metaData);
            }
        }

        private void OnWidgetChanged()
        {
            Action handler = WidgetChanged;
            if (handler != null)
            {
                handler();
            }
        }
    }
}
