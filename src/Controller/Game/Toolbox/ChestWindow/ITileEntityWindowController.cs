/*
 * A toolbox window shown for one tile entity and refreshed through UpdateView. Slot clicks are
 * reported with the entity, an item stack, two ints and a bool.
 */
using System;
using Planet.Controller.Game.Toolbox.CraftWindow;
using Planet.Controller.Shared.Windows.DialogWindow;
using Planet.Model.Entity.TileEntity;
using Planet.Model.Map.Item;

namespace Planet.Controller.Game.Toolbox.ChestWindow
{
    public interface ITileEntityWindowController : IToolboxWindowController
    {
        void Show (ITileEntity tileEntity);
        void UpdateView();

        event Action<ITileEntity, ItemStack, int, bool, int> TileEntitySlotClicked;
    }
}
