/*
 * Builds and drives the craft window. Group buttons choose a craft group, a flat list of recipe
 * items is built from a category-to-recipes model, and a click on an item selects it, shows its
 * description and raises RecipeListItemClicked. _recipesByItem links each list item to its recipe.
 * SetRecipesList rebuilds that map, while UpdateView refreshes the existing items by recipe id
 * without rebuilding them. After each UpdateCraftButton the craft button ignores clicks until
 * EnableCraftButton is called, and even then it raises CraftButtonClicked only while a recipe is
 * selected.
 */
using System;
using System.Collections.Generic;
using Planet.Enums;
using Planet.Model.Craft;
using Planet.Model.View.Game.Toolbox.CraftWindow;
using Planet.Service.Localization;
using Planet.Tools.NGUIExtensions;
using Planet.View.Factory.CraftListItemFactory;
using Planet.View.Game.Shared.ListItem;
using Planet.View.Game.Toolbox.CraftWindow.Components;
using Planet.View.Game.Toolbox.CraftWindow.Components.CraftListItem;
using Planet.View.Shared.ToolButton;
using Planet.View.UIRootInheritor;
using Uniject;
using Uniject.Impl;

namespace Planet.View.Game.Toolbox.CraftWindow
{
    /// <summary>
    /// Craft window: buttons for the craft groups, the recipes of the chosen group under each
    /// other, the description of the chosen recipe and the craft button showing its components.
    /// The craft button only reacts once it has been enabled for the chosen recipe.
    /// </summary>
    internal class CraftWindowView : OffsettableView, ICraftWindowView
    {
        /// <summary>
        /// Size handed to the factory for every recipe item in the list.
        /// </summary>
        private const int ListItemSize = 64;

        [Specify]
        private UIWidget _widget;

        [Specify("BackgroundInner/TopStrip/Label")]
        private UILabel _label;

        [Specify("BackgroundInner/TopStrip/CloseButton")]
        private UIButtonAdv _closeButton;

        [Specify("BackgroundInner/CraftButton", CreateIfMissing = true)]
        private CraftButton _craftButton;

        [Specify("BackgroundInner/Description", CreateIfMissing = true)]
        private CraftDescriptionSection _description;

        [Specify("BackgroundInner/RecipesList", CreateIfMissing = true)]
        private CraftRecipesList _recipesList;

        [Specify("BackgroundInner/Groups/BlockButton")]
        private UIButtonAdv _blockButton;

        [Specify("BackgroundInner/Groups/ToolButton")]
        private UIButtonAdv _toolButton;

        [Specify("BackgroundInner/Groups/ArmorButton")]
        private UIButtonAdv _armorButton;

        [Specify("BackgroundInner/Groups/FoodButton")]
        private UIButtonAdv _foodButton;

        [Specify("BackgroundInner/Groups/OtherButton")]
        private UIButtonAdv _otherButton;

        private readonly ICraftListItemFactory _craftListItemFactory;
        /// <summary>
        /// Maps each craft group to its button. It is used to wire the clicks, to highlight the
        /// chosen group and to answer GetCraftGroupButton.
        /// </summary>
        private readonly Dictionary<CraftGroup, UIButtonAdv> _groupButtons;
        /// <summary>
        /// Keyed by list item and rebuilt in SetRecipesList. ItemOnClicked and UpdateView look
        /// items up here, and GetItem and the craft click depend on it.
        /// </summary>
        private readonly Dictionary<IListItem, IRecipe> _recipesByItem = new Dictionary<IListItem, IRecipe>();
        private IRecipe _selectedRecipe;
        /// <summary>
        /// Starts false and is set back to false by each UpdateCraftButton. CraftButtonOnClicked
        /// ignores clicks while it is false.
        /// </summary>
        private bool _craftButtonEnabled;

        public CraftWindowView(
            [Resource("Prefabs/View/Game/Toolbox/CraftWindow", ScenePath = "UI Root/Game/Toolbox")] TestableGameObject obj,
            IUIRootInheritor uiRoot, ICraftListItemFactory craftListItemFactory, ILocalizationService localizationService)
            : base(obj, localizationService)
        {
            _craftListItemFactory = craftListItemFactory;
            _widget.SetUnifiedAnchor(uiRoot.Transform);
            _closeButton.Clicked += OnEscapePressed;
            _craftButton.Clicked += CraftButtonOnClicked;

            _groupButtons = new Dictionary<CraftGroup, UIButtonAdv>
            {
                { CraftGroup.Block, _blockButton },
                { CraftGroup.Tool, _toolButton },
                { CraftGroup.Armor, _armorButton },
                { CraftGroup.Food, _foodButton },
                { CraftGroup.Other, _otherButton }
            };
            foreach (KeyValuePair<CraftGroup, UIButtonAdv> groupButton in _groupButtons)
            {
                CraftGroup craftGroup = groupButton.Key;
                // The group is copied into a local first so that each closure keeps its own group
                // instead of sharing the loop variable.
                groupButton.Value.Clicked += () => GroupButtonOnClicked(craftGroup);
            }
            // Only sets the property; no button is highlighted and no event is raised, unlike a
            // click through GroupButtonOnClicked.
            SelectedCraftGroup = CraftGroup.Block;
        }

        public event Action<IRecipe> CraftButtonClicked;
        public event Action<CraftGroup> CraftTypeButtonClicked;
        public event Action<IRecipe> RecipeListItemClicked;

        public ITransform CraftButton
        {
            // Creates a new wrapper around the button's background object on each read.
            get { return new UnityTransform(_craftButton.Background.gameObject); }
        }

        public CraftGroup SelectedCraftGroup { get; private set; }

        /// <summary>
        /// Lets the craft button craft the chosen recipe.
        /// </summary>
        public void EnableCraftButton()
        {
            _craftButtonEnabled = true;
            // Full opacity, against the half opacity set by UpdateCraftButton.
            _craftButton.Background.alpha = 1f;
        }

        public ITransform GetCraftGroupButton(CraftGroup craftGroup)
        {
            UIButtonAdv button;
            // Returns null for a group that has no button in the map.
            return _groupButtons.TryGetValue(craftGroup, out button) ? new UnityTransform(button.gameObject) : null;
        }

        public void Initialize(IDictionary<ItemCategory, List<ICraftRecipesListViewModel>> model, IToolButton[] toolButtons)
        {
            // The tool buttons go to the craft button before the recipe list is built.
            _craftButton.Initialize(toolButtons);
            InitializeRecipesList(model);
        }

        /// <summary>
        /// Lists the recipes anew, the chosen one and the craft button cleared.
        /// </summary>
        public void InitializeRecipesList(IDictionary<ItemCategory, List<ICraftRecipesListViewModel>> craftRecipesListViewModels)
        {
            SetRecipesList(craftRecipesListViewModels);
            _recipesList.ResetDraggablePanel();
        }

        public void SetRecipesList(IDictionary<ItemCategory, List<ICraftRecipesListViewModel>> model)
        {
            // Old items are unhooked before the map is cleared, so items dropped by the factory no
            // longer call back into this view.
            foreach (IListItem item in _recipesByItem.Keys)
            {
                item.Clicked -= ItemOnClicked;
            }
            _recipesByItem.Clear();
            _craftListItemFactory.ClearItems();
            // With the selection cleared, the craft button ignores clicks until a new item is
            // clicked.
            _selectedRecipe = null;
            _description.Text = string.Empty;

            // Each item is placed after the previous one through SetAfter, and the first is left
            // where the factory put it. The order follows the enumeration of the categories, then
            // the order of each category's list.
            IListItem previous = null;
            foreach (KeyValuePair<ItemCategory, List<ICraftRecipesListViewModel>> category in model)
            {
                foreach (ICraftRecipesListViewModel recipeModel in category.Value)
                {
                    ICraftListItem item = _craftListItemFactory.CreateCraftListItem(_recipesList.Items, recipeModel.Recipe.RecipeId.ToString(),
                        recipeModel.Count, recipeModel.Recipe, recipeModel.CanBeCrafted, ListItemSize, _recipesList.UIScrollView);
                    if (previous != null)
                    {
                        item.SetAfter(previous);
                    }
                    item.Clicked += ItemOnClicked;
                    // The indexer overwrites rather than throws if the same item comes back from
                    // the factory.
                    _recipesByItem[item] = recipeModel.Recipe;
                    previous = item;
                }
            }
        }

        public void ShowArmorCraftButton(bool isShow)
        {
            _armorButton.gameObject.SetActive(isShow);
        }

        public void ShowFoodCraftButton(bool isShow)
        {
            _foodButton.gameObject.SetActive(isShow);
        }

        /// <summary>
        /// Shows the components of the chosen recipe; the button waits to be enabled.
        /// </summary>
        public void UpdateCraftButton(IList<ICraftButtonViewModel> craftButtonModel)
        {
            _craftButtonEnabled = false;
            // The button is dimmed and disabled on every update; only EnableCraftButton restores
            // it.
            _craftButton.Background.alpha = 0.5f;
            // An empty model clears the button's components; otherwise the components of the given
            // recipe are shown.
            if (craftButtonModel.Count == 0)
            {
                _craftButton.Clear();
            }
            else
            {
                _craftButton.SetRecipe(craftButtonModel);
            }
        }

        public void UpdateView(IList<ICraftButtonViewModel> craftButtonModel, IDictionary<ItemCategory, List<ICraftRecipesListViewModel>> craftRecipesListViewModel)
        {
            // Each model is matched to items by RecipeId, with a scan of every item for every
            // model. Models with no item are skipped, and items with no model keep their previous
            // state.
            foreach (List<ICraftRecipesListViewModel> category in craftRecipesListViewModel.Values)
            {
                foreach (ICraftRecipesListViewModel recipeModel in category)
                {
                    foreach (KeyValuePair<IListItem, IRecipe> item in _recipesByItem)
                    {
                        if (item.Value.RecipeId == recipeModel.Recipe.RecipeId)
                        {
                            ((ICraftListItem) item.Key).Update(recipeModel);
                        }
                    }
                }
            }
            // The craft button is refreshed last and is therefore left disabled until
            // EnableCraftButton is called.
            UpdateCraftButton(craftButtonModel);
        }

        protected override List<OriginalAnchor> GetOriginalAnchors(Ads.OffsetDirection offsetDirection)
        {
            // A single anchor, the window's root widget, is returned whatever the offset direction
            // is.
            return new List<OriginalAnchor> { new OriginalAnchor(_widget, true) };
        }

        protected override void UpdateLocalization()
        {
            _label.text = LangResources.Survival.Craft;
        }

        /// <summary>
        /// The item of the given recipe in the list, or null.
        /// </summary>
        protected IListItem GetItem(IRecipe recipe)
        {
            foreach (KeyValuePair<IListItem, IRecipe> item in _recipesByItem)
            {
                // With a null recipe every entry is skipped and null is returned; otherwise the
                // first item whose recipe id matches is returned.
                if (recipe != null && item.Value.RecipeId == recipe.RecipeId)
                {
                    return item.Key;
                }
            }
            return null;
        }

        private void ItemOnClicked(IListItem listItem)
        {
            IRecipe recipe;
            // Clicks from items that are not in the current map are ignored.
            if (!_recipesByItem.TryGetValue(listItem, out recipe))
            {
                return;
            }
            // Only the clicked item ends up selected, and every other item is deselected.
            foreach (IListItem item in _recipesByItem.Keys)
            {
                ((ICraftListItem) item).Selected = item == listItem;
            }
            _selectedRecipe = recipe;
            _description.Text = recipe.Description;
            if (RecipeListItemClicked != null)
            {
                RecipeListItemClicked(recipe);
            }
        }

        private void GroupButtonOnClicked(CraftGroup craftGroup)
        {
            // Records the group and highlights only its button before the event is raised; the
            // recipe list itself is not changed here.
            SelectedCraftGroup = craftGroup;
            foreach (KeyValuePair<CraftGroup, UIButtonAdv> groupButton in _groupButtons)
            {
                groupButton.Value.SetSelectedState(groupButton.Key == craftGroup);
            }
            if (CraftTypeButtonClicked != null)
            {
                CraftTypeButtonClicked(craftGroup);
            }
        }

        private void CraftButtonOnClicked()
        {
            // A click needs both the enabled flag and a selected recipe; otherwise nothing is
            // raised.
            if (!_craftButtonEnabled || _selectedRecipe == null)
            {
                return;
            }
            if (CraftButtonClicked != null)
            {
                CraftButtonClicked(_selectedRecipe);
            }
        }
    }
}
