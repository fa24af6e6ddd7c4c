/*
 * Internal chat message window built on the on-screen messages base. It adds click, resize and
 * shrink events, authored messages, clearing, scrolling and an offset. Initialize fixes width,
 * collider size, message and line limits, maximum size and visible height, and the anchor.
 */
using System;
using Planet.Enums;
using Planet.Model.Network.Multiplayer;
using Planet.Tools.NGUIExtensions;
using Planet.View.Shared.OnScreenMessage;
using UnityEngine;

namespace Planet.View.Game.HUD.OnScreenMessagesWindow.ChatMessagesWindow
{
    interface IChatMessagesWindowView : IOnScreenMessagesWindowViewBase
    {
        event Action<IOnScreenMessage> MessageClicked;
        event Action<bool> Resizing;
        event Action ViewAreaShrunk;

        /// <summary>
        /// This Add takes an EnemyInfo author and returns nothing, unlike the base Add overloads,
        /// which return the IOnScreenMessage.
        /// </summary>
        void Add(EnemyInfo author, string playerName, string message, MessageSpriteType messageSpriteType = MessageSpriteType.None);

        void Clear();

        void Initialize(
            int width,
            Vector2 collidersSize,
            int maxMessagesCount,
            int maxLinesCount,
            Vector2 maxSize,
            int maxVisibleHeight,
            AnchorAdvanced anchor
        );

        void ResetSize();

        void Scroll(float val);

        void SetOffset(int offset);
    }
}
