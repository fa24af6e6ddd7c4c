/*
 * Shown in or out of a game, with a parameterless Closed.
 */
using System;

namespace Planet.Controller.Shared.ControlsHelp
{
    public interface IControlsHelpController : IViewController
    {
        void Show(bool inGame);
        event Action Closed;
    }
}
