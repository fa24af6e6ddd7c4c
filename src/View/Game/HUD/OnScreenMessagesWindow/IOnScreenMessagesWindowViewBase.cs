/*
 * Internal base for HUD message windows that adds messages, with or without a colour, and holds a
 * toggle state.
 */
using Planet.Enums;
using Planet.View.Shared.OnScreenMessage;
using UnityEngine;

namespace Planet.View.Game.HUD.OnScreenMessagesWindow
{
    interface IOnScreenMessagesWindowViewBase : IWidgetView
    {
        IOnScreenMessage Add(string mainMessage, string message, Color color, MessageSpriteType messageSpriteType = MessageSpriteType.None);

        /// <summary>
        /// A MessageSpriteType as the third positional argument selects this overload, while a
        /// Color selects the one above.
        /// </summary>
        IOnScreenMessage Add(string mainMessage, string message, MessageSpriteType messageSpriteType = MessageSpriteType.None);

        void SetToggleState();

        bool ToggleState { get; set; }
    }
}
