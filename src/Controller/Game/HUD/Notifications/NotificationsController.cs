/*
 * Passes HUD notification requests to the view and plays a notification sound for top-label
 * messages.
 */
using Planet.Controller.Audio;
using static Planet.Enums.LangResources;
using Planet.Tools.NGUIExtensions;
using Planet.View.Game.HUD.Notifications;
using Uniject.Interface;

namespace Planet.Controller.Game.HUD.Notifications
{
    internal class NotificationsController : ViewController, INotificationsController
    {
        private readonly IAudioController _audioController;
        private readonly INotificationsView _view;
        private string _lastMessage;

        public NotificationsController(INotificationsView view, IAudioController audioController) : base(view)
        {
            _view = view;
            _audioController = audioController;
        }

        public void Initialize(AnchorAdvanced anchorAdvanced)
        {
            _view.Initialize(anchorAdvanced);
        }

        public void ShowGoalComplete()
        {
            _view.ShowCenterLabelMessage(Tutorial.GoalComplete);
        }

        public void ShowTopLabelMessage(string message, bool fade = true, bool sound = true)
        {
            // A message equal to the previous one is ignored unless the view reports IsFade.
            if (!_view.IsFade && _lastMessage == message) return;

            _lastMessage = message;
            // A null or empty message is still stored and sent to the view, but with no fade and
            // no sound.
            if (string.IsNullOrEmpty(message))
                fade = sound = false;
            _view.ShowTopLabelMessage(message, fade);
            if (sound) _audioController.PlayNotification();
        }
    }
}
