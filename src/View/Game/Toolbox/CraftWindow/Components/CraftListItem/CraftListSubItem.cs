/*
 * Indented child row listed under a category header in the craft list. Initialize records the
 * requested width and hides the bottom divider on the last child. SetAfter then narrows the
 * background by the left background's width and shifts the row right by the same amount. SetAfter
 * depends on Initialize having run first, since it reads the stored width.
 */
using Planet.Enums.View;
using Planet.Model.Atlas;
using Planet.Model.Craft;
using Planet.Tools.Extensions;
using Planet.View.Game.Shared.ListItem;
using Uniject;
using Uniject.Impl;
using UnityEngine;

namespace Planet.View.Game.Toolbox.CraftWindow.Components.CraftListItem
{
    internal class CraftListSubItem : CraftListItem, ICraftListSubItem
    {
        [Specify("LBackground/Strip/VerticalBottom")] private UISprite _bottomStrip;
        [Specify("LBackground")] private UISprite _lBackground;

        /// <summary>
        /// Full width passed to Initialize. SetAfter derives the narrowed background from this
        /// value, not from the current width, so repeated calls do not keep shrinking it.
        /// </summary>
        private int _originalWidth;

        public CraftListSubItem(
            [Resource("Prefabs/View/Game/Toolbox/Craft/CraftListSubItem")] TestableGameObject obj,
            [Resource("Fonts/TTF/Arial")] Font unityFont,
            [Resource("Fonts/MolotFont")] UIFont nguiFont) : base(obj, unityFont, nguiFont)
        {
        }

        public void Initialize(IRecipe recipe, IAtlas atlas, int width, int count, bool canBeCrafted, ITransform parent,
            string name, UIScrollView uiScrollView, bool isLastItem, FontType fontType)
        {
            _originalWidth = width;
            Initialize(parent, name, recipe.CraftingResult.ItemName, recipe, canBeCrafted, width, recipe.CraftingResult,
                uiScrollView, (byte) count, fontType);
            // The last child has no bottom divider strip; every other child shows one.
            _bottomStrip.enabled = !isLastItem;
        }

        public override void SetAfter(IListItem lastItem)
        {
            base.SetAfter(lastItem);
            // The base positioning runs first, then the row is resized and indented. For example,
            // width 300 with a 20-wide left background gives a 280-wide background at x = 20. If
            // Initialize never ran, the stored width is 0 and the result is negative.
            Background.width = _originalWidth - _lBackground.width;
            var localPosition = this.GetLocalPosition();
            localPosition.x = _lBackground.width;
            this.SetLocalPosition(localPosition);
        }
    }
}
