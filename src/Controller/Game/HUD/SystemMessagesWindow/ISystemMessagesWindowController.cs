/*
 * Declares a system message window set up by Initialize with message and line limits, a display
 * time in seconds, a pivot and the hotbar widget. Add appends a typed message with an optional
 * sprite, Clear empties the window, and scale and vertical parent can be changed.
 */
using Planet.Enums;
using UnityEngine;

namespace Planet.Controller.Game.HUD.SystemMessagesWindow
{
    public interface ISystemMessagesWindowController : IViewController
    {
        Transform Widget { get; }
        void Add(string message, SystemMessagesType messagesType, Planet.Enums.MessageSpriteType messageSpriteType = Planet.Enums.MessageSpriteType.None);
        void Initialize(int maxMessagesCount, int maxLinesCount, int showTimeInSecs, UIWidget.Pivot pivot, UIWidget hotbarWidget);

        void SetScale(float scale);

        void SetVerticalParent(Transform parent);

        void Clear();
    }

}
