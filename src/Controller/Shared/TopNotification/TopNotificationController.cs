/*
 * Banner-style notification controller that shows one message at a time and keeps the rest in a
 * linked list used as a queue. A new message is shown at once when the view is idle and queue
 * processing runs. Otherwise it is queued at the back, pushed to the front when it has priority
 * (replacing the one on screen), or dropped when enqueue is false. When the view completes or a
 * notification is dismissed, the next item is taken from the front. The view's offset follows the
 * ads background state, and clicks on items that carry a source and metadata are forwarded through
 * Clicked.
 */
using System;
using System.Collections.Generic;
using Planet.Ads;
using Planet.Controller.Audio;
using Planet.Controller.Shared.AdsTools;
using Planet.Scripts.Enums.View;
using Planet.View;
using Planet.View.Shared.TopNotification;
using UnityEngine;

namespace Planet.Controller.Shared.TopNotification
{
    internal class TopNotificationController : OffsettableViewController, ITopNotificationController
    {
        /// <summary>
        /// Pending notifications. The front is shown next. Priority items are inserted at the front
        /// and ordinary ones at the back.
        /// </summary>
        private readonly LinkedList<Notification> _linkedList = new LinkedList<Notification>();
        private readonly IAudioController _audioController;
        private readonly ITopNotificationView _view;
        /// <summary>
        /// While set, new notifications only queue up and ProcessQueue does nothing, until
        /// ResumeQueue clears it.
        /// </summary>
        private bool _isQueueProcessingStopped;
        /// <summary>
        /// The notification most recently handed to the view. Derived controllers read it to learn
        /// the source and message of what is on screen.
        /// </summary>
        protected Notification CurrentNotification;

        public TopNotificationController(IViewStack viewStack, IAdsToolsController adsToolsController, ITopNotificationView view,
            IAudioController audioController)
            : base(viewStack, adsToolsController, view)
        {
            _view = view;
            _audioController = audioController;
            // The controller shows its view at construction, so later messages only need
            // ShowNotification on it.
            ShowView(true);
            adsToolsController.BackgroundStateChanged += AdsToolsControllerOnBackgroundStateChanged;
            _view.Complete += ViewOnComplete;
            _view.Clicked += ViewOnClicked;
            _view.WidgetChanged += ViewOnWidgetChanged;
        }

        /// <summary>
        /// Derived controllers can return false so that clicks and priority pre-emption leave the
        /// current view open.
        /// </summary>
        protected virtual bool ShouldCloseViewOnClick
        {
            get { return true; }
        }

        public event Action<TopNotificationSource, object> Clicked;

        public event Action WidgetChanged;

        public Rect DeadArea
        {
            get { return _view.DeadArea; }
        }

        public bool IsShowingNotification
        {
            get { return _view.IsShowingNotification; }
        }

        public void CloseAndStopQueue()
        {
            _isQueueProcessingStopped = true;
            _view.Close();
        }

        /// <summary>
        /// Clearing the flag and then running the completion path shows the head of the queue at
        /// once if the view is idle.
        /// </summary>
        public void ResumeQueue()
        {
            _isQueueProcessingStopped = false;
            ViewOnComplete();
        }

        public void ShowNotification(string message, TopNotificationSource source = TopNotificationSource.None,
            object metaData = null, bool nguiFont = true, bool enqueue = true, bool sound = true, bool priority = false, string iconPath = null)
        {
            var notification = new Notification(message, source, metaData, nguiFont, sound, iconPath: iconPath);

            // Example: with X on screen and the queue holding [A, B], a priority P makes it [P, A,
            // B]. X is then dismissed, and ProcessQueue shows P, leaving [A, B]. While stopped
            // with nothing on screen, P just waits at the front.
            if (_view.IsShowingNotification || _isQueueProcessingStopped)
            {
                if (priority)
                {
                    _linkedList.AddFirst(notification);
                    if (_view.IsShowingNotification)
                    {
                        // Pre-emption goes through DismissCurrent, so it only happens when
                        // ShouldCloseViewOnClick is true.
                        DismissCurrent();
                    }
                }
                else if (enqueue)
                {
                    _linkedList.AddLast(notification);
                }
            }
            else
            {
                // Shown directly and never added to the list.
                Notify(notification);
            }
        }

        private void AdsToolsControllerOnBackgroundStateChanged(bool state, OffsetDirection offsetDirection)
        {
            // When the background state is on, the view is offset by the first banner
            // configuration value in the given direction. When it is off, the offset goes back to
            // zero.
            _view.SetOffset(state ? AdsToolsController.BannerConfiguration.First : 0, offsetDirection);
        }

        private void ViewOnClicked()
        {
            // The clicked item is kept before Dismiss runs, since Notify may replace
            // CurrentNotification with the next queued item.
            var clicked = CurrentNotification;
            DismissCurrent();
            if (clicked == null)
            {
                return;
            }

            // Clicks on items without a source or without metadata only dismiss them and raise
            // nothing.
            if (clicked.Source == TopNotificationSource.None || clicked.MetaData == null)
            {
                return;
            }

            OnClicked(clicked.Source, clicked.MetaData);
        }

        private void ViewOnComplete()
        {
            ProcessQueue();
        }

        private void ViewOnWidgetChanged()
        {
            var handler = WidgetChanged;
            if (handler != null)
            {
                handler();
            }
        }

        protected virtual void Notify(Notification notification)
        {
            CurrentNotification = notification;
            _view.ShowNotification(notification.Message, notification.IconPath, notification.NGUIFont);

            if (notification.ShouldPlaySound)
            {
                // Sound depends on the icon: notifications without an icon use the plain
                // notification sound, and those with one use the bonus sound.
                if (string.IsNullOrEmpty(notification.IconPath))
                {
                    _audioController.PlayNotification();
                }
                else
                {
                    _audioController.PlayBonusReceive();
                }
            }
        }

        protected void OnClicked(TopNotificationSource source, object metaData)
        {
            var handler = Clicked;
            if (handler != null)
            {
                handler(source, metaData);
            }
        }

        protected override void OnEscapePressed()
        {
        }

        private void DismissCurrent()
        {
            if (ShouldCloseViewOnClick)
            {
                _view.Close();
                ProcessQueue();
            }
        }

        private void ProcessQueue()
        {
            if (_isQueueProcessingStopped)
            {
                return;
            }

            if (_linkedList.Count == 0)
            {
                return;
            }

            if (_view.IsShowingNotification)
            {
                return;
            }

            // The head is shown before it is removed, so Notify sees the item while it is still at
            // the front.
            Notify(_linkedList.First.Value);
            _linkedList.RemoveFirst();
        }

        /// <summary>
        /// Immutable record of one pending or shown notification. All properties are fixed in the
        /// constructor.
        /// </summary>
        protected class Notification
        {
            public Notification(string message, TopNotificationSource source, object metaData, bool nguiFont, bool sound, string iconPath = null)
            {
                Message = message;
                Source = source;
                MetaData = metaData;
                NGUIFont = nguiFont;
                ShouldPlaySound = sound;
                IconPath =  iconPath;
            }

            public string Message { get; private set; }

            public string IconPath { get; private set; }

            public object MetaData { get; private set; }

            public bool NGUIFont { get; private set; }

            public bool ShouldPlaySound { get; private set; }

            public TopNotificationSource Source { get; private set; }
        }
    }
}
