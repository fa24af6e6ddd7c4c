/*
 * Describes one crafting recipe: its component stacks, the stack it produces, its group and
 * category, and whether it needs a workbench or checks item metadata. CanBeCrafted tests the
 * recipe against a player's inventory controller.
 */
using Planet.Controller.Inventory;
using Planet.Enums;
using Planet.Model.Map.Item;

namespace Planet.Model.Craft
{
    public interface IRecipe
    {
        bool RequiresWorkbench { get; }
        ItemStack[] Components { get; }
        CraftGroup CraftGroup { get; }
        int RecipeId { get; }
        ItemStack CraftingResult { get; }
        string Description { get; }
        bool CheckMetadata { get; }

        ItemCategory ItemCategory { get; }


        bool CanBeCrafted(IPlayerInventoryController inventoryController);
    }
}
