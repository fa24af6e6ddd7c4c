/*
 * An inventory toolbox window that can reset its position and reports tool button clicks and long
 * presses separately.
 */
using System;
using Planet.Controller.Game.Toolbox.CraftWindow;
using Planet.View.Shared.ToolButton;

namespace Planet.Controller.Game.Toolbox.InventoryWindow
{
    public interface IInventoryWindowController : IToolboxWindowController
    {
        void ResetPosition();

        event Action<IToolButton> ToolButtonClicked;
        event Action<IToolButton> ToolButtonLongPressed;
    }
}
