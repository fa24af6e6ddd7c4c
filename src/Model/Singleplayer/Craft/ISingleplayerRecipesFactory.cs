/*
 * Exposes the singleplayer crafting and furnace recipes as lists of protocol message types.
 */
using System.Collections.Generic;
using protocol;

namespace Planet.Model.Singleplayer.Craft
{
    public interface ISingleplayerRecipesFactory
    {
        List<pCraftingRecipe> CraftRecipes { get; }
        List<pFurnaceRecipe> FurnaceRecipes { get; }

    }
}
