/*
 * Declares a game menu view that reports through Closed which GameMenuButtonType closed it.
 */
using System;
using Planet.Enums.View;
using Uniject.Interface;

namespace Planet.Controller.Game.GameMenu
{
    public interface IGameMenuController : IViewController
    {
        event Action<GameMenuButtonType> Closed;
    }
}
