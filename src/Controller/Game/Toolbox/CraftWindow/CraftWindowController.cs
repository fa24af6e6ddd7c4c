/*
 * Builds recipe-list models from the recipe service for the current recipe type (Simple or All)
 * and a craft group, then keeps the list and the craft button in step with the inventory. Show
 * sets the type, clears the selection and rebuilds the list. A craft-group click rebuilds the list
 * for that group. A recipe click selects the recipe, fills the craft button and enables it when
 * the recipe can be crafted. A craft click checks the recipe again before the service crafts it.
 * UpdateView refreshes the existing models instead of rebuilding them, and does nothing until a
 * list exists.
 */
using System.Collections.Generic;
using Planet.Controller.Entity;
using Planet.Controller.Shared.AdsTools;
using Planet.Enums;
using Planet.Model.Craft;
using Planet.Model.View;
using Planet.Model.View.Game.Toolbox.CraftWindow;
using Planet.View;
using Planet.View.Factory;
using Planet.View.Game.Toolbox.CraftWindow;
using Planet.View.Shared.ToolButton;
using Uniject;
using Uniject.Interface;

namespace Planet.Controller.Game.Toolbox.CraftWindow
{
    /// <summary>
    /// Craft window: the recipes of the chosen group, sorted by item category, and the craft
    /// button showing what the chosen recipe takes. The inventory offers the simple recipes; the
    /// workbench offers them all, armour included. The craft button crafts the chosen recipe when
    /// the inventory holds what it takes.
    /// </summary>
    public class CraftWindowController : ToolboxWindowController, ICraftWindowController
    {
        private const string ComponentButtonNamePrefix = "Component";
        /// <summary>
        /// Component buttons are created once, in Initialize; their names run from Component0 to
        /// Component5.
        /// </summary>
        private const int ComponentButtonsCount = 6;

        private readonly ICraftWindowView _view;
        private readonly ICraftRecipesService _craftRecipesService;
        private readonly IViewModelFactory _viewModelFactory;
        private readonly IToolButtonFactory _toolButtonFactory;
        private readonly IPlayerController _playerController;

        /// <summary>
        /// Changed only by Show. It decides which recipes CreateRecipesList asks the service for,
        /// and whether WorkbenchIsOpen is true.
        /// </summary>
        private CraftRecipeType _recipeType = CraftRecipeType.Simple;
        /// <summary>
        /// Null until Initialize builds the first list; UpdateView treats null as nothing to update
        /// yet.
        /// </summary>
        private IDictionary<ItemCategory, List<ICraftRecipesListViewModel>> _recipesListModel;

        public CraftWindowController(ICraftWindowView view, IViewStack viewStack, IAdsToolsController adsToolsController,
            ICraftRecipesService craftRecipesService, IViewModelFactory viewModelFactory, IToolButtonFactory toolButtonFactory,
            IPlayerController playerController)
            : base(view, viewStack, adsToolsController)
        {
            _view = view;
            _craftRecipesService = craftRecipesService;
            _viewModelFactory = viewModelFactory;
            _toolButtonFactory = toolButtonFactory;
            _playerController = playerController;

            // All three handlers are removed again in Release.
            _view.CraftTypeButtonClicked += ViewOnCraftTypeButtonClicked;
            _view.RecipeListItemClicked += ViewOnRecipeListItemClicked;
            _view.CraftButtonClicked += ViewOnCraftButtonClicked;
        }

        public bool WorkbenchIsOpen
        {
            // True only while the window is shown with every recipe, which is how Show opens it
            // for the workbench.
            get { return IsShown && _recipeType == CraftRecipeType.All; }
        }

        /// <summary>
        /// The recipe whose components the craft button shows.
        /// </summary>
        protected IRecipe SelectedRecipe { get; private set; }

        /// <summary>
        /// These protected accessors let subclasses reach the view and the recipe service; the
        /// tutorial subclass uses the service to find a recipe by item id.
        /// </summary>
        protected ICraftWindowView CraftWindowView
        {
            get { return _view; }
        }

        protected ICraftRecipesService CraftRecipesService
        {
            get { return _craftRecipesService; }
        }

        /// <summary>
        /// Gives the craft button its component buttons and the list its first recipes.
        /// </summary>
        public override void Initialize()
        {
            // A second call would create a second set of component buttons and replace the list,
            // so it returns at once.
            if (Initialized)
            {
                return;
            }
            var componentButtons = new IToolButton[ComponentButtonsCount];
            for (int i = 0; i < componentButtons.Length; i++)
            {
                // Each button gets the prefix plus its index as its name, and the index itself.
                componentButtons[i] = _toolButtonFactory.CreateToolButton<IToolButton>((ITransform) null, ComponentButtonNamePrefix + i, i);
            }
            _recipesListModel = CreateRecipesList(_view.SelectedCraftGroup);
            _view.Initialize(_recipesListModel, componentButtons);
            base.Initialize();
        }

        /// <summary>
        /// Opens the window with the simple recipes of the inventory or all those of the
        /// workbench.
        /// </summary>
        public void Show(CraftRecipeType craftRecipeType)
        {
            if (!Initialized)
            {
                // Show also works when Initialize was never called.
                Initialize();
            }
            // The type must be set before CreateRecipesList runs, because that method reads it; if
            // Initialize has only just run, its list was built with the earlier type and is
            // replaced here.
            _recipeType = craftRecipeType;
            // The selection and the craft button are cleared so that no recipe from an earlier
            // opening stays chosen.
            SelectedRecipe = null;
            // The armour and food groups are offered only with all recipes, that is at the
            // workbench.
            _view.ShowArmorCraftButton(craftRecipeType == CraftRecipeType.All);
            _view.ShowFoodCraftButton(craftRecipeType == CraftRecipeType.All);
            _recipesListModel = CreateRecipesList(_view.SelectedCraftGroup);
            _view.InitializeRecipesList(_recipesListModel);
            _view.UpdateCraftButton(new List<ICraftButtonViewModel>());
            ShowView(true);
        }

        /// <summary>
        /// Shows what can be crafted now; after a craft the button may be enabled again at once.
        /// </summary>
        public void UpdateView(bool enableCraftButton = false)
        {
            if (_recipesListModel == null)
            {
                return;
            }
            // The factory refreshes the existing models, so the group and the order of the list
            // stay as they are.
            _recipesListModel = _viewModelFactory.UpdateCraftRecipesListViewModel(_recipesListModel);
            IList<ICraftButtonViewModel> craftButtonModel = SelectedRecipe != null
                ? _viewModelFactory.CreateCraftButtonModel(SelectedRecipe)
                : new List<ICraftButtonViewModel>();
            _view.UpdateView(craftButtonModel, _recipesListModel);
            // CanCraft is false when nothing is selected, so the button is only enabled when the
            // caller asks for it and the selected recipe can still be made from the inventory.
            if (enableCraftButton && CanCraft(SelectedRecipe))
            {
                _view.EnableCraftButton();
            }
        }

        public override IList<IReleasable> Release()
        {
            _view.CraftTypeButtonClicked -= ViewOnCraftTypeButtonClicked;
            _view.RecipeListItemClicked -= ViewOnRecipeListItemClicked;
            _view.CraftButtonClicked -= ViewOnCraftButtonClicked;
            return base.Release();
        }

        protected virtual void ViewOnRecipeListItemClicked(IRecipe recipe)
        {
            // The recipe is selected and its components are shown even when it cannot be crafted;
            // only the enabling of the button depends on the inventory.
            SelectedRecipe = recipe;
            _view.UpdateCraftButton(_viewModelFactory.CreateCraftButtonModel(recipe));
            if (CanCraft(recipe))
            {
                _view.EnableCraftButton();
            }
        }

        private IDictionary<ItemCategory, List<ICraftRecipesListViewModel>> CreateRecipesList(CraftGroup craftGroup)
        {
            return _viewModelFactory.CreateCraftRecipesListViewModel(_craftRecipesService.GetRecipes(_recipeType), craftGroup);
        }

        private bool CanCraft(IRecipe recipe)
        {
            // A null recipe counts as not craftable; otherwise the recipe itself checks the
            // player's inventory controller.
            return recipe != null && recipe.CanBeCrafted(_playerController.InventoryController);
        }

        private void ViewOnCraftTypeButtonClicked(CraftGroup craftGroup)
        {
            // The selected recipe may not be in the new group, so the selection and the craft
            // button are cleared.
            SelectedRecipe = null;
            _recipesListModel = CreateRecipesList(craftGroup);
            _view.SetRecipesList(_recipesListModel);
            _view.UpdateCraftButton(new List<ICraftButtonViewModel>());
        }

        private void ViewOnCraftButtonClicked(IRecipe recipe)
        {
            // The inventory may have changed since the button was enabled, so the recipe is
            // checked again before crafting.
            if (CanCraft(recipe))
            {
                _craftRecipesService.Craft(recipe);
            }
        }
    }
}
