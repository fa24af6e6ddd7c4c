/*
 * Holds one recipe-list row: the recipe, whether it can be crafted and an item count, all set
 * together by InitModel and kept until the next call.
 */
using Planet.Model.Craft;

namespace Planet.Model.View.Game.Toolbox.CraftWindow
{
    internal class CraftRecipesListViewModel : ICraftRecipesListViewModel
    {
        public bool CanBeCrafted { get; private set; }

        public int Count { get; private set; }

        public IRecipe Recipe { get; private set; }

        public void InitModel(IRecipe recipe, bool canBeCrafted, int itemCount)
        {
            Count = itemCount;
            CanBeCrafted = canBeCrafted;
            Recipe = recipe;
        }
    }
}
