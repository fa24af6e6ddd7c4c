/*
 * Holds one craft-list entry: a recipe, whether it can be crafted, and an item count, all set
 * together by InitModel.
 */
namespace Planet.Model.View.Game.Toolbox.CraftWindow
{
    using Planet.Model.Craft;

    public interface ICraftRecipesListViewModel
    {
        IRecipe Recipe { get; }

        bool CanBeCrafted { get; }

        int Count { get; }

        void InitModel(IRecipe recipe, bool canBeCrafted, int itemCount);
    }
}
