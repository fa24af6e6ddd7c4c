/*
 * Craft window with a current recipe that callers set, and whose transform they can read.
 */
using Planet.Model.Craft;
using Uniject;

namespace Planet.View.Game.Toolbox.CraftWindow
{
    public interface ITutorialCraftWindowView : ICraftWindowView
    {
        ITransform CurrentRecipeTransform { get; }

        void SetCurrentRecipe(IRecipe recipe);
    }
}
