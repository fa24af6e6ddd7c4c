/*
 * Passes the hotbar, the inventory window and the delayed start launcher straight to the base
 * toolbox, and adds one call that gives a button to the hotbar controller to be deselected.
 */
using Planet.Controller.Game.Toolbox.Hotbar;
using Planet.Controller.Game.Toolbox.InventoryWindow;
using Planet.View.Game.Toolbox;
using Planet.View.Shared.ToolButton;

namespace Planet.Controller.Game.Toolbox
{
    /// <summary>
    /// Creative toolbox: the hotbar and the creative inventory window, with no other windows.
    /// </summary>
    public class CreativeToolboxController : ToolboxController, ICreativeToolboxController
    {
        public CreativeToolboxController(IToolboxView view, IHotbarController hotbarController,
                IInventoryWindowController inventoryWindowController, IDelayedStartLauncher delayedStartLauncher)
                : base(view, hotbarController, inventoryWindowController, delayedStartLauncher)
        {
        }

        public void DeselectHotbarButton(IToolButton button)
        {
            HotbarController.DeselectButton(button);
        }
    }
}
