/*
 * Shown for a game type and closed with a game type plus two strings.
 */
using System;
using Planet.Controller.Shared.Windows.DialogWindow;
using Planet.Enums;

namespace Planet.Controller.MainMenu.SinglePlayer
{
    public interface ICreateNewGameController : IInteractableViewController
    {
        event Action<GameType, string, string> Closed;
        void Show(GameType gameType);
    }
}
