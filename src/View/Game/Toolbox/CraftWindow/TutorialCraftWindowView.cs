using Planet.Model.Craft;
using Planet.Service.Localization;
using Planet.View.Factory.CraftListItemFactory;
using Planet.View.Game.Shared.ListItem;
using Planet.View.UIRootInheritor;
using Uniject;
using Uniject.Impl;

namespace Planet.View.Game.Toolbox.CraftWindow
{
    /// <summary>
    /// Craft window of the tutorial, which knows the recipe the tutorial asks for, so the
    /// tutorial can point at its row.
    /// </summary>
    internal class TutorialCraftWindowView : CraftWindowView, ITutorialCraftWindowView
    {
        private IRecipe _currentRecipe;

        public TutorialCraftWindowView(
            [Resource("Prefabs/View/Game/Toolbox/CraftWindow", ScenePath = "UI Root/Game/Toolbox", Name = "TutorialCraftWindow")] TestableGameObject obj,
            IUIRootInheritor uiRoot, ICraftListItemFactory craftListItemFactory, ILocalizationService localizationService)
            : base(obj, uiRoot, craftListItemFactory, localizationService)
        {
        }

        /// <summary>
        /// Transform of the row of the asked recipe, or null when it is not listed.
        /// </summary>
        public ITransform CurrentRecipeTransform
        {
            get
            {
                IListItem item = GetItem(_currentRecipe);
                return item == null ? null : item.Obj.Transform;
            }
        }

        public void SetCurrentRecipe(IRecipe recipe)
        {
            _currentRecipe = recipe;
        }
    }
}
