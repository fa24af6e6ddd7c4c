/*
 * Menu view that reports button clicks as a GameMenuButtonType value.
 */
using System;
using Planet.Enums.View;

namespace Planet.View.Game.GameMenu
{
    public interface IGameMenuView : IOffsettableView, IInteractableView
    {
        event Action<GameMenuButtonType> ButtonClicked;
    }
}
