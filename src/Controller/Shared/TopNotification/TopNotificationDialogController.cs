/*
 * Top notification variant with positive and negative buttons and a per-message callback. Its
 * ShowNotification bypasses the base queue. It ignores a repeat of the message already on screen,
 * or closes the current one and shows the new one immediately. Notify stores the callback of
 * dialog items. A button press invokes that callback with the source and button, then closes.
 * Closing, or the view's completion, clears the callback and raises Dismissed.
 */
using System;
using Planet.Ads;
using Planet.Controller.Audio;
using Planet.Controller.Shared.AdsTools;
using Planet.Enums.View;
using Planet.Scripts.Enums.View;
using Planet.View;
using Planet.View.Shared.TopNotification;

namespace Planet.Controller.Shared.TopNotification
{
    internal class TopNotificationDialogController : TopNotificationController, ITopNotificationDialogController
    {
        private readonly ITopNotificationDialogView _view;
        /// <summary>
        /// Callback of the dialog currently shown. It is reset on every Notify and on every
        /// dismissal, so it never outlives its message.
        /// </summary>
        private Action<TopNotificationSource, WindowButtonType> _callback;

        public TopNotificationDialogController(IViewStack viewStack, IAdsToolsController adsToolsController, ITopNotificationDialogView view, IAudioController audioController)
            : base(viewStack, adsToolsController, view, audioController)
        {
            _view = view;
            _view.Clicked += ViewOnClicked;
            _view.Complete += OnDismissed;
        }

        /// <summary>
        /// With this false, the base DismissCurrent does nothing. Closing is left to the button
        /// handler and Close.
        /// </summary>
        protected override bool ShouldCloseViewOnClick
        {
            get { return false; }
        }

        public event Action Dismissed;

        public void ShowNotification(string message, string positiveButtonText, string negativeButtonText, Action<TopNotificationSource, WindowButtonType> callback,
            TopNotificationSource source = TopNotificationSource.None, object metaData = null, bool nguiFont = true, bool sound = true, string iconPath = null)
        {
            if (_view.IsShowingNotification)
            {
                // Compares with the message on screen. An identical text keeps the existing dialog
                // and its callback, and the new callback is discarded.
                if (CurrentNotification.Message == message)
                {
                    return;
                }

                _view.Close();
            }

            var notificationDialog = new NotificationDialog(message, source, metaData, nguiFont, sound, positiveButtonText, negativeButtonText, callback, iconPath);
            // Goes straight to Notify, so the base queue and its stop flag do not apply to
            // dialogs.
            Notify(notificationDialog);
        }

        protected virtual void OnDismissed()
        {
            _callback = null;
            var handler = Dismissed;
            if (handler != null)
            {
                handler();
            }
        }

        private void ViewOnClicked(WindowButtonType windowButtonType)
        {
            if (_callback != null)
            {
                // The source is read from the notification currently shown before Close clears the
                // callback.
                _callback(CurrentNotification.Source, windowButtonType);
            }

            Close(false);
        }

        public override void Close(bool forcibly = false)
        {
            base.Close(forcibly);
            // Dismissed is raised on every Close, including forced ones, after the base close has
            // run.
            OnDismissed();
        }

        protected override void Notify(Notification notification)
        {
            base.Notify(notification);
            // The callback is cleared first so that a plain Notification taken from the base queue
            // never inherits the previous dialog's callback.
            _callback = null;
            var notificationDialog = notification as NotificationDialog;
            if (notificationDialog != null)
            {
                _view.SetParameters(notificationDialog.PositiveButtonText, notificationDialog.NegativeButtonText);
                _callback = notificationDialog.Callback;
            }
        }

        protected class NotificationDialog : Notification
        {
            public NotificationDialog(string message, TopNotificationSource source, object metaData, bool nguiFont, bool sound, string positiveButtonText,
                string negativeButtonText, Action<TopNotificationSource, WindowButtonType> callback, string iconPath)
                : base(message, source, metaData, nguiFont, sound, iconPath)
            {
                PositiveButtonText = positiveButtonText;
                NegativeButtonText = negativeButtonText;
                Callback = callback;
            }

            public Action<TopNotificationSource, WindowButtonType> Callback { get; private set; }

            public string NegativeButtonText { get; private set; }

            public string PositiveButtonText { get; private set; }
        }
    }
}
