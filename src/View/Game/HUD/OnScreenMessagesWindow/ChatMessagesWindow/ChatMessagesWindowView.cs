using System;
using System.Linq;
using Planet.Enums;
using Planet.Model.Network.Multiplayer;
using Planet.Service.Localization;
using Planet.Tools.NGUIExtensions;
using Planet.View.Factory;
using Planet.View.Shared.OnScreenMessage;
using Uniject;
using Uniject.Impl;
using UnityEngine;

namespace Planet.View.Game.HUD.OnScreenMessagesWindow.ChatMessagesWindow
{
    /// <summary>
    /// Chat of the HUD: the latest messages under each other in a scrolled area, the newest at the
    /// bottom. A tap on the area enlarges it to its full size and a second one shrinks it back; a
    /// tap on a message picks its author. When full, the oldest message makes room for the new one.
    /// </summary>
    internal class ChatMessagesWindowView : OnScreenMessagesWindowView, IChatMessagesWindowView
    {
        [Specify("Background")]
        private UIWidget _background;

        [Specify("ScrollView")]
        private UIScrollView _scrollView;

        [Specify("ScrollView/Items")]
        private GameObject _items;

        private readonly IPoolableFactory<IOnScreenMessage> _onScreenMessageFactory;
        private readonly UnityTransform _itemsTransform;
        private AnchorAdvanced _anchor;
        private Vector2 _collidersSize;
        private Vector2 _maxSize;
        private int _maxVisibleHeight;
        private bool _expanded;

        public ChatMessagesWindowView(
            [Resource("Prefabs/View/Game/HUD/ChatMessagesWindow", ScenePath = "UI Root/Game/HUD")] TestableGameObject obj,
            IPoolableFactory<IOnScreenMessage> onScreenMessageFactory,
            ILocalizationService localizationService)
            : base(obj, localizationService)
        {
            _onScreenMessageFactory = onScreenMessageFactory;
            _itemsTransform = new UnityTransform(_items);
            UIEventListener.Get(_background.gameObject).onClick += go => ToggleSize();
        }

        public event Action<IOnScreenMessage> MessageClicked;
        public event Action<bool> Resizing;
        public event Action ViewAreaShrunk;

        /// <summary>
        /// Adds a player's line, written as "name: message".
        /// </summary>
        public void Add(EnemyInfo author, string playerName, string message, MessageSpriteType messageSpriteType = MessageSpriteType.None)
        {
            IOnScreenMessage label = Add(playerName, message, Color.white, messageSpriteType);
            if (label != null)
            {
                label.Author = author;
            }
        }

        public override IOnScreenMessage Add(string mainMessage, string message, Color color, MessageSpriteType messageSpriteType = MessageSpriteType.None)
        {
            IOnScreenMessage label;
            if (MessageInUse.Count == MaxVisibleMessagesCount)
            {
                // The oldest message is the one with the highest id.
                label = MessageInUse.Last().Value;
                label.StopAllDelayedInvocations();
                MessageInUse.Remove(label.Id);
            }
            else if (MessageInCache.Count > 0)
            {
                label = MessageInCache.Pop();
            }
            else
            {
                label = _onScreenMessageFactory.Create();
                label.Clicked += LabelOnClicked;
            }

            string text = string.IsNullOrEmpty(mainMessage) ? message : string.Format("{0}: {1}", mainMessage, message);
            label.Initialize(text, Id--, IsShown && ToggleState, color, MessagePivot, MessageWith, MaxLinesCount, _itemsTransform,
                collidersWidth: (int) _collidersSize.x, messageSpriteType: messageSpriteType);
            label.Author = null;
            label.SetScrollView(_scrollView);
            MessageInUse.Add(label.Id, label);
            Reposition();
            return label;
        }

        public void Clear()
        {
            foreach (IOnScreenMessage message in MessageInUse.Values.ToList())
            {
                CacheMessage(message);
            }
            Reposition();
        }

        public void Initialize(int width, Vector2 collidersSize, int maxMessagesCount, int maxLinesCount, Vector2 maxSize,
            int maxVisibleHeight, AnchorAdvanced anchor)
        {
            Initialize(width, maxMessagesCount, maxLinesCount, UIWidget.Pivot.BottomLeft);
            _collidersSize = collidersSize;
            _maxSize = maxSize;
            _maxVisibleHeight = maxVisibleHeight;
            _anchor = anchor;
            SetAnchor(anchor);
            ApplySize();
        }

        /// <summary>
        /// Back to the small area, as at the start of a game.
        /// </summary>
        public void ResetSize()
        {
            if (_expanded)
            {
                ToggleSize();
            }
        }

        public void Scroll(float val)
        {
            _scrollView.MoveRelative(new Vector3(0f, val, 0f));
            _scrollView.RestrictWithinBounds(true);
        }

        /// <summary>
        /// Moves the chat down by the height a banner takes at the top of the screen.
        /// </summary>
        public void SetOffset(int offset)
        {
            if (_anchor == null)
            {
                return;
            }
            var anchor = new AnchorAdvanced(_anchor);
            anchor.TopAbsolute -= offset;
            anchor.BottomAbsolute -= offset;
            SetAnchor(anchor);
        }

        /// <summary>
        /// Hidden or toggled-off chat hides its messages too.
        /// </summary>
        protected override void SetEnabled(bool value)
        {
            base.SetEnabled(value);
            foreach (IOnScreenMessage message in MessageInUse.Values)
            {
                message.Enabled = value;
            }
        }

        /// <summary>
        /// Lays the messages out from the oldest at the top to the newest at the bottom.
        /// </summary>
        private void Reposition()
        {
            IOnScreenMessage previous = null;
            for (int i = MessageInUse.Count - 1; i >= 0; --i)
            {
                IOnScreenMessage label = MessageInUse.Values[i];
                if (previous == null)
                {
                    label.CachedTransform.LocalPosition = Vector3.zero;
                }
                else
                {
                    label.SetAfter(previous);
                }
                previous = label;
            }
            _scrollView.ResetPosition();
        }

        private void ToggleSize()
        {
            _expanded = !_expanded;
            ApplySize();
            if (Resizing != null)
            {
                Resizing(!_expanded);
            }
            if (!_expanded && ViewAreaShrunk != null)
            {
                ViewAreaShrunk();
            }
        }

        private void ApplySize()
        {
            _background.width = (int) (_expanded ? _maxSize.x : _collidersSize.x);
            _background.height = _expanded ? (int) _maxSize.y : _maxVisibleHeight;
            Reposition();
        }

        private void LabelOnClicked(IOnScreenMessage onScreenMessage)
        {
            if (MessageClicked != null)
            {
                MessageClicked(onScreenMessage);
            }
        }
    }
}
