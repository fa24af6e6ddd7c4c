/*
 * Shows a capped stack of system messages on the HUD, drawing label objects from a pool built once
 * in Initialize and recycling them through the base class's MessageInCache and MessageInUse
 * collections. Add takes a cached label, or recycles a visible one when the cap is reached, and
 * sets it to return to the cache after the show time. It then calls Reposition to restack the
 * visible labels and raise the window's top anchor by 22 per message. Initialize must run before
 * Add or SetVerticalParent, since it fills the cache and builds the anchor that SetVerticalParent
 * copies.
 */
using System.Collections.Generic;
using System.Linq;
using Planet.Controller;
using Planet.Service.Localization;
using Planet.Tools;
using Planet.Tools.Extensions;
using Planet.Tools.NGUIExtensions;
using Planet.View.Factory;
using Planet.View.Shared.OnScreenMessage;
using Uniject;
using Uniject.Impl;
using UnityEngine;
using BindingOptions = Uniject.BindingOptions;

namespace Planet.View.Game.HUD.OnScreenMessagesWindow.SystemMessagesWindowView
{
    internal class SystemMessagesWindowView : OnScreenMessagesWindowView, ISystemMessagesWindowView
    {
        /// <summary>
        /// Local position of the first label Reposition places; every other label is chained after
        /// the one placed before it.
        /// </summary>
        private readonly Vector3 _firstItemPosition = new Vector3(0, 11);

        [Specify("Items")]
        private GameObject _items;
        private readonly IDelayedStartLauncher _delayedStartLauncher;

        private readonly IPoolableFactory<IOnScreenMessage> _onScreenMessageFactory;

        private readonly UnityTransform _systemMessagesParent;
        private int _showTimeInSecs = 5;
        /// <summary>
        /// Anchor to the hotbar, built by every Initialize call; SetVerticalParent copies it and
        /// changes only the copy.
        /// </summary>
        private AnchorAdvanced _initialAnchor;

        public SystemMessagesWindowView(
            [Resource("Prefabs/View/Game/HUD/SystemMessagesWindow",
                ScenePath = "UI Root/Game/HUD")] TestableGameObject obj,
            IDelayedStartLauncher delayedStartLauncher,
            IPoolableFactory<IOnScreenMessage> onScreenMessageFactory,
            ILocalizationService localizationService)
            : base(obj, localizationService)
        {
            _delayedStartLauncher = delayedStartLauncher;
            _onScreenMessageFactory = onScreenMessageFactory;

            DropWidgetsAnchor = false;
            // Every label is parented under this transform, which wraps the injected Items object.
            _systemMessagesParent = new UnityTransform(_items);
        }

        public override IOnScreenMessage Add(string mainMessage, string message, Color color,
            Enums.MessageSpriteType messageSpriteType = Enums.MessageSpriteType.None)
        {
            IOnScreenMessage label;

            // At the cap a visible label is recycled instead of a cached one: the entry last in
            // MessageInUse order loses its pending cache timer and is removed, so its old timer
            // cannot fire on the new text.
            if (MessageInUse.Count == MaxVisibleMessagesCount)
            {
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
                // An empty cache below the cap means Initialize has not filled the pool, and the
                // caller gets null.
                SLogger.LogError(SLogger.LogComponents.GUI, "MessageInCache is empty!");
                return null;
            }

            // Id is decremented after use, so each label gets a key one lower than the one before
            // it.
            label.Initialize(message, Id--, IsShown, color, MessagePivot, MessageWith, MaxLinesCount, _systemMessagesParent,
                messageSpriteType: messageSpriteType);

            // While the window is hidden no timer is set; SetEnabled starts the timers when it is
            // shown again.
            if (IsShown)
            {
                // Returns the label to the cache after the show time in milliseconds, e.g. 5
                // seconds gives 5000.
                label.Cache(CacheMessage, _showTimeInSecs*1000);
            }

            MessageInUse.Add(label.Id, label);
            Reposition();

            return label;
        }

        public void Clear()
        {
            // A snapshot of the values is iterated, because each CacheMessage call hands the
            // message back to the base class and repositions the rest from MessageInUse.
            var messages = new List<IOnScreenMessage>(MessageInUse.Values);
            foreach (var message in messages)
            {
                CacheMessage(message);
            }
        }

        public void Initialize(int maxMessagesCount, int maxLinesCount, int showTimeInSecs, UIWidget.Pivot pivot, UIWidget hotbarWidget)
        {
            // Built before the early return, so a repeated Initialize still refreshes the anchor
            // for a new hotbar widget.
            _initialAnchor = new AnchorAdvanced(hotbarWidget.cachedTransform, new []{ 0, 0, 0 , 0},
                NGUIExtensions.AnchorRelative.LeftRightTop);

            // A factory that already created items means the pool exists, so the labels are not
            // created again.
            if (_onScreenMessageFactory.Any())
            {
                return;
            }
            
            var freeSize = (int) hotbarWidget.GetVector2Scale().x;
            Initialize(freeSize, maxMessagesCount, maxLinesCount, pivot);
            _showTimeInSecs = showTimeInSecs;

            // Pre-creates one label per allowed message, each initialized empty and cached, so Add
            // normally pops instead of failing.
            for (var i = 0; i < maxMessagesCount; ++i)
            {
                var view = _onScreenMessageFactory.Create();
                view.Initialize(string.Empty, Id--, IsShown, Color.yellow, MessagePivot, MessageWith, MaxLinesCount, _systemMessagesParent, string.Empty);
                view.SetLocalScale(Obj.Transform.LocalScale);
                CacheMessage(view);
            }
        }

        public void SetVerticalParent(Transform parent)
        {
            // Nothing happens before Initialize has created labels, which also keeps an unset
            // _initialAnchor from being copied.
            if (!_onScreenMessageFactory.Any())
            {
                return;
            }

            var anchor = new AnchorAdvanced(_initialAnchor);
            // A null parent keeps the hotbar as the top and bottom target.
            if (parent != null)
            {
                anchor.Top = parent;
                anchor.Bottom = parent;
            }
            // Raises the window 22 units per visible message, e.g. 3 messages give 66, the same
            // step Reposition applies.
            anchor.TopAbsolute = MessageInUse.Keys.Count * 22;
            SetAnchor(anchor);
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            MessageInCache.Clear();
        }

        public override void SetScale(float scale)
        {
            // Counter-scales the labels' parent, e.g. a scale of 2 gives 0.5, so labels keep their
            // size inside a scaled window.
            _items.transform.localScale = Vector3.one/scale;
        }

        public void Reposition()
        {
            IOnScreenMessage label2 = null;

            // Walks MessageInUse from its last key to its first: the first label visited sits at
            // _firstItemPosition and each following one is placed after the previous.
            for (var i = MessageInUse.Keys.Count - 1; i >= 0; --i)
            {
                var label = MessageInUse[MessageInUse.Keys[i]];
                if (label2 == null)
                {
                    label.SetLocalPosition(_firstItemPosition);
                }
                else
                {
                    label.SetAfter(label2);
                }

                label2 = label;
            }
            Widget.topAnchor.absolute = MessageInUse.Keys.Count * 22;
        }
        protected override void CacheMessage(IOnScreenMessage onScreenMessage)
        {
            base.CacheMessage(onScreenMessage);
            // Restacks the remaining labels so no gap stays where the cached one was.
            if (onScreenMessage != null)
            {
                Reposition();
            }
        }

        protected override void SetEnabled(bool value)
        {
            base.SetEnabled(value);

            foreach (var item in MessageInUse.Values)
            {
                var msg = item;
                msg.Enabled = value; // When we reopenend the chat we want to reenabled the messages
                if (value) // When we reopenend the chat we want to reset the timers
                { 
                    // The pending timer is dropped first so each message gets exactly one full
                    // show time from the moment of reopening.
                    msg.StopAllDelayedInvocations();
                    msg.Cache(CacheMessage, _showTimeInSecs * 1000);
                }
            }
            if (value)
            {
                Reposition();
            }
        }
    }
}
