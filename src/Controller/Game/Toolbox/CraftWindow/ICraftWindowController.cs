/*
 * A crafting toolbox window opened for a recipe type. UpdateView's enableCraftButton defaults to
 * false, and WorkbenchIsOpen is read-only.
 */
using Planet.Enums;
using Planet.Model.Inventory;

namespace Planet.Controller.Game.Toolbox.CraftWindow
{
    public interface ICraftWindowController : IToolboxWindowController
    {
        void Show(CraftRecipeType craftRecipeType);
        void UpdateView(bool enableCraftButton = false);
        bool WorkbenchIsOpen { get; }
    }
}
