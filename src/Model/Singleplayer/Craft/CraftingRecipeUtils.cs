/*
 * Extension methods that each set one field of a pCraftingRecipe in place and return the same
 * instance, so recipe definitions can chain calls such as Category, CheckMetadata and ResultSize.
 */
using protocol;

namespace Planet.Model.Singleplayer.Craft
{
    public static class CraftingRecipeUtils
    {
        public static pCraftingRecipe Category(this pCraftingRecipe recipe, pCraftingRecipeCategory category)
        {
            recipe.category = category;

            return recipe;
        }

        public static pCraftingRecipe CheckMetadata(this pCraftingRecipe recipe)
        {
            recipe.check_metadata = true;

            return recipe;
        }

        public static pCraftingRecipe Inventory(this pCraftingRecipe recipe)
        {
            recipe.requires_workbench = false;

            return recipe;
        }

        /// <summary>
        /// Writes through recipe.result.item, so result and its item must already be set or the
        /// call throws.
        /// </summary>
        public static pCraftingRecipe ResultMetadata(this pCraftingRecipe recipe, int metadata)
        {
            recipe.result.item.metadata = metadata;

            return recipe;
        }

        public static pCraftingRecipe ResultSize(this pCraftingRecipe recipe, int size)
        {
            recipe.result.size = size;

            return recipe;
        }
    }
}
