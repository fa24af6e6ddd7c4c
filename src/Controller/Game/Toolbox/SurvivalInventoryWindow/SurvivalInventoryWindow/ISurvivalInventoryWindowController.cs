/*
 * An inventory window for survival that toggles the armor and status effect buttons, selects a
 * slot by index and reports its button clicks by type.
 */
using System;
using Planet.Controller.Game.Toolbox.InventoryWindow;
using Planet.Enums.View;
using Planet.View.Shared.ToolButton;

namespace Planet.Controller.Game.Toolbox.SurvivalInventoryWindow.SurvivalInventoryWindow
{
    public interface ISurvivalInventoryWindowController : IInventoryWindowController
    {
        void EnableArmorButton(bool value);
        void SelectSlot(int slot);
        void EnablStatusEffectsButton(bool value);
        event Action<SurvivalInventoryWindowButtonType> ButtonClicked;
    }
}
