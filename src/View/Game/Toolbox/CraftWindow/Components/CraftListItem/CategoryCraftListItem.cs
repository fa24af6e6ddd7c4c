/*
 * Builds the collapsible category header row of the craft recipe list on top of CraftListItem. It
 * resolves a display name for the recipe's ItemCategory and shows the open state by rotating an
 * arrow sprite. Its Initialize sets CategoryOpen to false before handing off to the shared
 * CraftListItem.Initialize. The row's list value is the category itself, not the recipe, and its
 * tool button count is 0.
 */
using Planet.Enums;
using Planet.Enums.View;
using Planet.Model.Atlas;
using Planet.Model.Craft;
using Planet.Tools;
using Planet.Tools.Extensions;
using Planet.View.Game.Shared.ListItem;
using Uniject;
using Uniject.Impl;
using UnityEngine;

namespace Planet.View.Game.Toolbox.CraftWindow.Components.CraftListItem
{
    internal class CategoryCraftListItem : CraftListItem, ICategoryCraftListItem
    {
        /// <summary>
        /// Arrow sprite whose z rotation mirrors CategoryOpen.
        /// </summary>
        [Specify("LBackground/Arrow")] private UISprite _arrow;

        private bool _categoryOpen;


        public CategoryCraftListItem(
            [Resource("Prefabs/View/Game/Toolbox/Craft/CategoryCraftListItem")] TestableGameObject obj,
            [Resource("Fonts/TTF/Arial")] Font unityFont,
            [Resource("Fonts/MolotFont")] UIFont nguiFont) : base(obj, unityFont, nguiFont)
        {
        }

        public bool CategoryOpen
        {
            get { return _categoryOpen; }
            // Only the arrow's z angle changes: 0 when open, 90 when closed. The x and y angles
            // are read back and kept.
            set
            {
                _categoryOpen = value;
                var rotation = _arrow.cachedTransform.localEulerAngles;
                rotation.z = value ? 0 : 90;
                _arrow.cachedTransform.localEulerAngles = rotation;
            }
        }


        public void Initialize(IRecipe recipe, IAtlas atlas, int size, ITransform parent, string objectName,
            UIScrollView uiScrollView, FontType fontType)
        {
            string displayName;
            var itemCategory = recipe.ItemCategory.ToString();
            // Looks the category up in the "Recipes" section. If it is not found, the enum name is
            // split by capital letters and an error is logged so the missing entry is noticed, but
            // the row is still built.
            if (!LangResources.TryGet(itemCategory, out displayName, "Recipes"))
            {
                displayName = itemCategory.SplitByCapitalLetter();
                SLogger.LogError(SLogger.LogComponents.GUI, string.Format("Add translation for ItemCategory.{0}", itemCategory));
            }

            CategoryOpen = false;
            // Passes the category enum as the item's value, so selecting this row yields the
            // category rather than a recipe. Count 0 is passed to the tool button.
            Initialize(parent, objectName, displayName, recipe.ItemCategory, true, size, recipe.CraftingResult,
                uiScrollView, 0, fontType);
        }
    }
}
