/*
 * A craft window variant that exposes its craft button transform, sets the recipe by item id,
 * stops a blink and reports recipe list clicks with a bool.
 */
using System;
using Planet.Enums.View;
using Uniject;

namespace Planet.Controller.Game.Toolbox.CraftWindow
{
    public interface ITutorialCraftWindowController : ICraftWindowController
    {
        ITransform CraftButton { get; }

        void SetCurrentRecipe(int itemid);

        void StopBlinkCraftGroup();
        event Action<bool> RecipeListItemClicked;
    }
}
