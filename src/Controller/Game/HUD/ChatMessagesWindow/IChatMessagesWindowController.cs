/*
 * Declares a chat window widget with a toggle state, events for resizing and for a shrunk view
 * area, and a click event that hands back the message author's EnemyInfo. Initialize takes the
 * width, collider width, maximum size, maximum visible height and anchor. Add appends a typed
 * message with its author, name and text, and a sprite that defaults to none.
 */
using System;
using Planet.Enums.View;
using UnityEngine;
using Planet.Tools.NGUIExtensions;
using Planet.Model.Network.Multiplayer;

namespace Planet.Controller.Game.HUD.ChatMessagesWindow
{
    public interface IChatMessagesWindowController : IWidgetController
    {
        bool Toggle { set; get; }

        event Action<bool> Resizing;
        event Action ViewAreaShrunk;
        event Action<EnemyInfo> MessageClicked;

        void Add(ChatMessageType messageType, EnemyInfo author, string name, string message, Planet.Enums.MessageSpriteType messageSpriteType = Planet.Enums.MessageSpriteType.None);
        void Initialize(int width, int colliderWidth, Vector2 maxSize, int maxVisibleHeight, AnchorAdvanced anchor);

        void ResetSize();

        void SetOffset(int offset);

        void SetToggleState();

        void Scroll(float value);

        void ClearChat();
    }
}
