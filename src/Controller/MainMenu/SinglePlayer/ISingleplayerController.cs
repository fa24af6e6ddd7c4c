/*
 * Shown for a game type and closed with the button type and a game type.
 */
using System;
using Planet.Enums;
using Planet.Enums.View;

namespace Planet.Controller.MainMenu.SinglePlayer
{
    public interface ISingleplayerController : IInteractableViewController
    {
        void ShowView(GameType gameType);
        event Action<WindowButtonType, GameType> Closed;

    }
}
