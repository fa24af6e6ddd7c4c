/*
 * Forwards system message calls to its view. The typed overload picks a color per message type:
 * white for messages, yellow plus a warning sound for warnings, red for errors. It then defers to
 * the color overload, which adds the message with an empty first argument. Initialize, SetScale,
 * SetVerticalParent and Clear pass straight through, and Widget exposes the view widget's cached
 * transform.
 */
using System;
using Planet.Controller.Audio;
using UnityEngine;

namespace Planet.Controller.Game.HUD.SystemMessagesWindow
{
    class SystemMessagesWindowController : ViewController, ISystemMessagesWindowController
    {
        #region fields

        private readonly IAudioController _audioController;
        private readonly Planet.View.Game.HUD.OnScreenMessagesWindow.SystemMessagesWindowView.ISystemMessagesWindowView _view;
        #endregion
        
        #region .ctor

        public SystemMessagesWindowController(Planet.View.Game.HUD.OnScreenMessagesWindow.SystemMessagesWindowView.ISystemMessagesWindowView view
            , Planet.Controller.Audio.IAudioController audioController)
            : base(view)
        {
            _view = view;
            _audioController = audioController;
        }

        #endregion

        #region properties

        public Transform Widget
        {
            get
            {
                return _view.Widget.cachedTransform;
            }
        }

        #endregion

        #region public functions

        public void Add(string message, Enums.SystemMessagesType messagesType, Enums.MessageSpriteType messageSpriteType = Enums.MessageSpriteType.None)
        {
            Color messageColor;

            switch (messagesType)
            {
                case Enums.SystemMessagesType.Message:
                    messageColor = Color.white;
                    break;

                case Enums.SystemMessagesType.Warning:
                    messageColor = Color.yellow;
                    // The warning sound plays on every added warning, before the message reaches
                    // the view.
                    _audioController.PlayWarning();
                    break;

                case Enums.SystemMessagesType.Error:
                    messageColor = Color.red;
                    break;

                default:
                    // An unknown type throws before anything is added or played, so no message
                    // appears.
                    throw new ArgumentOutOfRangeException("messagesType", messagesType, null);
            }
            Add(message, messageColor, messageSpriteType);
        }

        public void Add(string message, Color color, Enums.MessageSpriteType messageSpriteType = Enums.MessageSpriteType.None)
        {
            // The color overload plays no sound, so callers that pass a color directly never
            // trigger the warning sound.
            _view.Add(string.Empty, message, color, messageSpriteType);
        }

        public void Clear()
        {
            _view.Clear();
        }

        public void Initialize(int maxMessagesCount, int maxLinesCount, int showTimeInSecs, UIWidget.Pivot pivot, UIWidget hotbarWidget)
        {
            _view.Initialize(maxMessagesCount, maxLinesCount, showTimeInSecs, pivot, hotbarWidget);
        }

        public void SetScale(float scale)
        {
            _view.SetScale(scale);
        }

        public void SetVerticalParent(Transform parent)
        {
            _view.SetVerticalParent(parent);
        }
        #endregion
    }
}
