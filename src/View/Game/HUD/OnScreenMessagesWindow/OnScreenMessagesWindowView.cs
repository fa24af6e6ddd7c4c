using System.Collections.Generic;
using Planet.Enums;
using Planet.Service.Localization;
using Planet.View.Shared.OnScreenMessage;
using Uniject;
using UnityEngine;

namespace Planet.View.Game.HUD.OnScreenMessagesWindow
{
    /// <summary>
    /// Base of the message windows of the HUD. Messages on screen are kept by id; ids count down,
    /// so the newest message comes first and the oldest last. Messages off screen wait in a cache
    /// for reuse. While the window is hidden, or toggled off, no message timer runs.
    /// </summary>
    internal abstract class OnScreenMessagesWindowView : WidgetView, IOnScreenMessagesWindowViewBase
    {
        protected readonly SortedList<int, IOnScreenMessage> MessageInUse = new SortedList<int, IOnScreenMessage>();
        protected readonly Stack<IOnScreenMessage> MessageInCache = new Stack<IOnScreenMessage>();

        /// <summary>
        /// Id for the next message; each new message takes it and lowers it by one.
        /// </summary>
        protected int Id;

        protected OnScreenMessagesWindowView(TestableGameObject obj, ILocalizationService localizationService)
            : base(obj, localizationService)
        {
            ToggleState = true;
        }

        public bool ToggleState { get; set; }

        protected int MaxVisibleMessagesCount { get; private set; }

        protected int MaxLinesCount { get; private set; }

        /// <summary>
        /// Width of a message label in pixels.
        /// </summary>
        protected int MessageWith { get; private set; }

        protected UIWidget.Pivot MessagePivot { get; private set; }

        public abstract IOnScreenMessage Add(string mainMessage, string message, Color color,
            MessageSpriteType messageSpriteType = MessageSpriteType.None);

        /// <summary>
        /// Adds a message in the window's plain white.
        /// </summary>
        public IOnScreenMessage Add(string mainMessage, string message, MessageSpriteType messageSpriteType = MessageSpriteType.None)
        {
            return Add(mainMessage, message, Color.white, messageSpriteType);
        }

        /// <summary>
        /// Switches the messages on or off.
        /// </summary>
        public void SetToggleState()
        {
            ToggleState = !ToggleState;
            SetEnabled(ToggleState && IsShown);
        }

        public override void Show()
        {
            base.Show();
            SetEnabled(ToggleState);
        }

        public override void Close()
        {
            SetEnabled(false);
            base.Close();
        }

        protected void Initialize(int freeSize, int maxMessagesCount, int maxLinesCount, UIWidget.Pivot pivot)
        {
            MessageWith = freeSize;
            MaxVisibleMessagesCount = maxMessagesCount;
            MaxLinesCount = maxLinesCount;
            MessagePivot = pivot;
        }

        /// <summary>
        /// Takes the message off the screen into the cache; its pending timer is stopped.
        /// </summary>
        protected virtual void CacheMessage(IOnScreenMessage onScreenMessage)
        {
            if (onScreenMessage == null)
            {
                return;
            }
            onScreenMessage.StopAllDelayedInvocations();
            MessageInUse.Remove(onScreenMessage.Id);
            onScreenMessage.Enabled = false;
            if (!MessageInCache.Contains(onScreenMessage))
            {
                MessageInCache.Push(onScreenMessage);
            }
        }

        /// <summary>
        /// Disabling stops the timers of the messages on screen; enabling leaves the restart to the
        /// window.
        /// </summary>
        protected virtual void SetEnabled(bool value)
        {
            if (value)
            {
                return;
            }
            foreach (IOnScreenMessage message in MessageInUse.Values)
            {
                message.StopAllDelayedInvocations();
            }
        }
    }
}
