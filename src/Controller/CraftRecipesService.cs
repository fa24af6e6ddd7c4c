/*
 * Builds two recipe lists once, at construction, from the recipe factory: every recipe, and the
 * subset that needs no workbench. Lookups scan the full list in order and return the first match
 * or null. Crafting only broadcasts the recipe id through an event, so any actual effect belongs
 * to subscribers. Release drops subscribers, empties both lists and hands the factory back for the
 * caller to release, so lookups afterwards find nothing.
 */
using System;
using System.Collections.Generic;
using Planet.Model.Craft;
using Uniject.Interface;

namespace Planet.Controller
{
    public interface ICraftRecipesService : IReleasable
    {
        List<IRecipe> AllRecipes { get; }
        List<IRecipe> SimpleRecipes { get; }

        /// <summary>
        /// Raised by Craft with the recipe's id; the service itself changes no state when crafting.
        /// </summary>
        event Action<int> CraftRecipe;
        void Craft(IRecipe recipe);

        IRecipe GetRecipeById(int recipeId);
        IRecipe GetRecipeByItemId(int itemId);
        List<IRecipe> GetRecipes(Enums.CraftRecipeType recipeType);
    }

    public class CraftRecipesService : ICraftRecipesService
    {
        public event Action<int> CraftRecipe;

        /// <summary>
        /// Both properties return the internal lists themselves, so callers see the clearing done
        /// by Release, and any edits they make land here.
        /// </summary>
        public List<IRecipe> AllRecipes { get { return _allRecipes; } }
        public List<IRecipe> SimpleRecipes { get { return _simpleRecipes; } }

        private readonly IRecipeFactory _recipeFactory;

        private readonly List<IRecipe> _allRecipes = new List<IRecipe>();
        private readonly List<IRecipe> _simpleRecipes = new List<IRecipe>();

        public CraftRecipesService(IRecipeFactory recipeFactory)
        {
            _recipeFactory = recipeFactory;

            InitRecipes();
        }
        public void Craft(IRecipe recipe)
        {
            OnCraftRecipe(recipe.RecipeId);
        }

        /// <summary>
        /// Linear scan that returns the first recipe with that id, or null when none matches.
        /// </summary>
        public IRecipe GetRecipeById(int recipeId)
        {
            for (var i = 0; i < _allRecipes.Count; i++)
            {
                IRecipe recipe = _allRecipes[i];
                if (recipe.RecipeId == recipeId)
                {
                    return recipe;
                }
            }
            return null;
        }

        /// <summary>
        /// Matches only on the result's item id, so when several recipes produce the same item, the
        /// one earliest in the factory's order wins.
        /// </summary>
        public IRecipe GetRecipeByItemId(int itemId)
        {
            for (var i = 0; i < _allRecipes.Count; i++)
            {
                IRecipe recipe = _allRecipes[i];
                if (recipe.CraftingResult.Item.Id == itemId)
                {
                    return recipe;
                }
            }
            return null;
        }

        /// <summary>
        /// Получает список рецептов по типу
        /// </summary>
       
        public List<IRecipe> GetRecipes(Enums.CraftRecipeType recipeType)
        {
            // Any value other than Simple or All throws.
            switch (recipeType)
            {
                case Enums.CraftRecipeType.Simple:
                    return SimpleRecipes;
                case Enums.CraftRecipeType.All:
                    return AllRecipes;
                default:
                    throw new ArgumentOutOfRangeException("recipeType");
            }           
        }

        /// <summary>
        /// Nulling the event first means later Craft calls reach no old subscriber.
        /// </summary>
        public IList<IReleasable> Release()
        {
            CraftRecipe = null;

            SimpleRecipes.Clear();
            AllRecipes.Clear();

            return new List<IReleasable>
            {
                _recipeFactory
            };
        }

        /// <summary>
        /// Clearing first makes a repeated call rebuild the lists instead of appending duplicates.
        /// Example: with three recipes, one of which needs a workbench, all holds 3 and simple
        /// holds 2.
        /// </summary>
        private void InitRecipes()
        {
            _allRecipes.Clear();
            _simpleRecipes.Clear();
            List<IRecipe> recipeList = _recipeFactory.CreateRecipes();
            for (int i = 0; i < recipeList.Count; i++)
            {
                _allRecipes.Add(recipeList[i]);
                if (!recipeList[i].RequiresWorkbench)
                {
                    _simpleRecipes.Add(recipeList[i]);
                }
            }
        }

        /// <summary>
        /// The null check skips raising when there are no subscribers, including after Release.
        /// </summary>
        private void OnCraftRecipe(int recipeId)
        {
            if (CraftRecipe != null)
            {
                CraftRecipe(recipeId);
            }
        }
    }
}
