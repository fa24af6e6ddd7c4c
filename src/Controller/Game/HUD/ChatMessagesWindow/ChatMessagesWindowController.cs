/*
 * Wraps a chat messages window view, passing sizing, scrolling, offset and toggle commands
 * straight through and re-raising its click, resize and area-shrunk events as the controller's
 * own. A clicked message is reduced to its author before it is raised. Add drops plain chat
 * messages when chat is disabled in options, while other message types are always passed on.
 */
using System;
using Planet.Enums;
using Planet.Enums.View;
using Planet.Model.Network.Multiplayer;
using Planet.Model.Options;
using Planet.Tools;
using Planet.Tools.NGUIExtensions;
using Planet.View;
using Planet.View.Game.HUD.OnScreenMessagesWindow.ChatMessagesWindow;
using Planet.View.Shared.OnScreenMessage;
using UnityEngine;
using Vector2 = UnityEngine.Vector2;

namespace Planet.Controller.Game.HUD.ChatMessagesWindow
{
    internal class ChatMessagesWindowController : WidgetController, IChatMessagesWindowController
    {
        /// <summary>
        /// These limits are fixed here and handed to the view by Initialize, the instantiated-entry
        /// cap and the per-message line count among them.
        /// </summary>
        private const int MaxInstantiatedChatMessagesCount = 64;
        private const int MaxLinesCount = 2;
        private const int MaxMessagesCount = 8;
        private readonly IOptions _options;

        private readonly IChatMessagesWindowView _view;

        public ChatMessagesWindowController(IChatMessagesWindowView view, IOptions options) : base(view)
        {
            _view = view;
            _options = options;

            // The view's events are hooked once, in the constructor, so the controller relays them
            // for as long as it lives.
            _view.MessageClicked += ViewOnMessageClicked;
            _view.Resizing += ViewOnResizing;
            _view.ViewAreaShrunk += ViewOnViewAreaShrunk;
        }

        public event Action<EnemyInfo> MessageClicked;
        public event Action<bool> Resizing;
        public event Action ViewAreaShrunk;

        public bool Toggle
        {
            get { return _view.ToggleState; }
            set { _view.ToggleState = value; }
        }

        public void Add(ChatMessageType messageType, EnemyInfo author, string mainMessage, string message, MessageSpriteType messageSpriteType = MessageSpriteType.None)
        {
            // Only ChatMessageType.Message is blocked when EnableChat is off; callers are expected
            // to filter these first, so reaching this logs a warning and nothing is shown.
            if (messageType == ChatMessageType.Message && !_options.EnableChat)
            {
                SLogger.LogWarning(SLogger.LogComponents.GUI, () => "This shouldn't happen [ChatMessageWindowController.Add]");
                return;
            }

            _view.Add(author, mainMessage, message, messageSpriteType);
        }

        public void ClearChat()
        {
            _view.Clear();
        }

        public void Initialize(int width, int colliderWidth, Vector2 maxSize, int maxVisibleHeight,
            AnchorAdvanced anchor)
        {
            // The visible chat area is as wide as the collider, and its height is capped at 144:
            // maxVisibleHeight 200 gives 144, while 100 stays 100.
            var chatSize = new Vector2(colliderWidth, Mathf.Min(maxVisibleHeight, 144));
            _view.Initialize(width, chatSize, MaxInstantiatedChatMessagesCount, MaxLinesCount,
                maxSize, maxVisibleHeight,
                anchor);
        }

        public void ResetSize()
        {
            _view.ResetSize();
        }

        public void Scroll(float value)
        {
            _view.Scroll(value);
        }

        public void SetOffset(int offset)
        {
            _view.SetOffset(offset);
        }

        public void SetToggleState()
        {
            _view.SetToggleState();
        }

        private void ViewOnMessageClicked(IOnScreenMessage onScreenMessage)
        {
            // Subscribers receive only the author of the clicked message, not the message itself.
            OnMessageClicked(onScreenMessage.Author);
        }

        private void ViewOnResizing(bool state)
        {
            OnResizing(state);
        }

        private void ViewOnViewAreaShrunk()
        {
            OnViewAreaShrunk();
        }

        /// <summary>
        /// Protected virtual so subclasses can change how the event is raised; the handler is
        /// copied to a local before the null check.
        /// </summary>
        protected virtual void OnMessageClicked(EnemyInfo author)
        {
            Action<EnemyInfo> handler = MessageClicked;
            if (handler != null) handler(author);
        }

        protected virtual void OnResizing(bool state)
        {
            Action<bool> handler = Resizing;
            if (handler != null) handler(state);
        }

        protected virtual void OnViewAreaShrunk()
        {
            Action handler = ViewAreaShrunk;
            if (handler != null) handler();
        }
    }
}
