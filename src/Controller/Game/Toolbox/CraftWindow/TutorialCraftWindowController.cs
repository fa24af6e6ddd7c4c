using System;
using System.Collections.Generic;
using Planet.Controller.Entity;
using Planet.Controller.Shared.AdsTools;
using Planet.Model.Craft;
using Planet.Model.View;
using Planet.View;
using Planet.View.Factory;
using Planet.View.Game.Toolbox.CraftWindow;
using Uniject;
using Uniject.Interface;

namespace Planet.Controller.Game.Toolbox.CraftWindow
{
    /// <summary>
    /// Craft window of the tutorial: it points at the recipe the tutorial asks for and tells
    /// whether the player picked that one.
    /// </summary>
    public class TutorialCraftWindowController : CraftWindowController, ITutorialCraftWindowController
    {
        private readonly ITutorialCraftWindowView _tutorialView;
        private IRecipe _currentRecipe;

        public TutorialCraftWindowController(ITutorialCraftWindowView view, IViewStack viewStack, IAdsToolsController adsToolsController,
            ICraftRecipesService craftRecipesService, IViewModelFactory viewModelFactory, IToolButtonFactory toolButtonFactory,
            IPlayerController playerController)
            : base(view, viewStack, adsToolsController, craftRecipesService, viewModelFactory, toolButtonFactory, playerController)
        {
            _tutorialView = view;
        }

        /// <summary>
        /// Raised on a tap on a recipe; true when it is the recipe the tutorial asks for.
        /// </summary>
        public event Action<bool> RecipeListItemClicked;

        public ITransform CraftButton
        {
            get { return _tutorialView.CraftButton; }
        }

        /// <summary>
        /// Points at the recipe of the item the tutorial asks for.
        /// </summary>
        public void SetCurrentRecipe(int itemid)
        {
            _currentRecipe = CraftRecipesService.GetRecipeByItemId(itemid);
            _tutorialView.SetCurrentRecipe(_currentRecipe);
        }

        /// <summary>
        /// Stops pointing at the recipe.
        /// </summary>
        public void StopBlinkCraftGroup()
        {
            _tutorialView.SetCurrentRecipe(null);
        }

        public override IList<IReleasable> Release()
        {
            RecipeListItemClicked = null;
            return base.Release();
        }

        protected override void ViewOnRecipeListItemClicked(IRecipe recipe)
        {
            base.ViewOnRecipeListItemClicked(recipe);
            if (RecipeListItemClicked != null)
            {
                RecipeListItemClicked(_currentRecipe != null && recipe != null && recipe.RecipeId == _currentRecipe.RecipeId);
            }
        }
    }
}
