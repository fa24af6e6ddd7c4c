/*
 * Builds the list of crafting recipes and the list of furnace recipes, and can itself be released.
 */
using System.Collections.Generic;
using Uniject.Interface;

namespace Planet.Model.Craft
{
    public interface IRecipeFactory : IReleasable
    {
        List<IRecipe> CreateRecipes();
        List<IRecipe> CreateFurnaceRecipes();
    }
}
