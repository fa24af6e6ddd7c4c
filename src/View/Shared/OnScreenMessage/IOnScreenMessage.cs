/*
 * Pooled on-screen message. Initialize sets its text, id, enabled state, colour, pivot, width,
 * line limit and parent transform. Messages are chained with SetAfter, can be placed in a
 * UIScrollView, and pass themselves through Clicked. Author, Pivot and Text stay settable after
 * initialization.
 */
using System;
using Planet.Enums;
using Planet.Model.Network.Multiplayer;
using Planet.Tools.Pool;
using Planet.View.Game.Shared;
using UnityEngine;
using Uniject;
using Uniject.Interface;

namespace Planet.View.Shared.OnScreenMessage
{
    public interface IOnScreenMessage : IPoolable, IRuntimeInstantiatedItem, IReleasable
    {
        event Action<IOnScreenMessage> Clicked;

        ITransform CachedTransform { get; }
        int Id { get; }
        EnemyInfo Author { get; set; }
        UIWidget.Pivot Pivot { get; set; }
        int Height { get; }
        string Text { get; set; }

        /// <summary>
        /// Cache takes a callback typed for IOnScreenMessage and an int delay;
        /// StopAllDelayedInvocations is a separate call.
        /// </summary>
        void Cache(Action<IOnScreenMessage> cacheChatMessage, int delay);
        /// <summary>
        /// The optional parameters default to no right label, no background, a collider width of 0
        /// and MessageSpriteType.None.
        /// </summary>
        void Initialize(string mainMessage, int id, bool isEnabled, Color color, UIWidget.Pivot pivot, int messageWith, int maxLines, ITransform parentTransform, string rightLabelText = null, bool withBackground = false, int collidersWidth = 0, MessageSpriteType messageSpriteType = MessageSpriteType.None);
        void SetAfter(IOnScreenMessage onScreenMessage);
        void SetColliderWidth(float width);
        void SetScrollView(UIScrollView scrollView);
        void StopAllDelayedInvocations();
        /// <summary>
        /// SetWidth sets the message width and the collider width together, while SetColliderWidth
        /// takes a float collider width alone.
        /// </summary>
        void SetWidth(int width, int colliderWidth);
    }
}
