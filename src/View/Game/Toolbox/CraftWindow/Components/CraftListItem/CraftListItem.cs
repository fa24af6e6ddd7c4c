/*
 * Base row of the craft recipe list. It shows a recipe's result as a tool button icon next to a
 * label, greys the label out when the recipe cannot be crafted, and reports widths used to size
 * the list. Callers must call SetToolButton before any Initialize overload, because the protected
 * Initialize anchors the label to the tool button and reinitializes it. Update later refreshes an
 * existing row from a view model without rebuilding it. Counts are narrowed to byte before
 * reaching the tool button.
 */
using Planet.Enums.View;
using Planet.Model.Atlas;
using Planet.Model.Craft;
using Planet.Model.Map.Item;
using Planet.Model.View.Game.Toolbox.CraftWindow;
using Planet.Tools.Extensions;
using Planet.Tools.NGUIExtensions;
using Planet.View.Game.Shared.ListItem;
using Planet.View.Shared.ToolButton;
using Uniject;
using Uniject.Impl;
using UnityEngine;

namespace Planet.View.Game.Toolbox.CraftWindow.Components.CraftListItem
{
    public class CraftListItem : ListItem, ICraftListItem
    {
        [Specify("RBackground")] private UISprite _rBackground;

        /// <summary>
        /// The tool button is drawn at 67% of its size, with its centre 32 units from the row's
        /// left.
        /// </summary>
        private const float ToolButtonScale = 0.67f;
        private const int ToolButtonXPosition = 32;

        public CraftListItem(
            [Resource("Prefabs/View/Game/Toolbox/Craft/CraftListItem")] TestableGameObject obj,
            [Resource("Fonts/TTF/Arial")] Font unityFont,
            [Resource("Fonts/MolotFont")] UIFont nguiFont) : base(obj, unityFont, nguiFont)
        {
        }

        public bool CanBeCrafted
        {
            // White marks a craftable recipe and gray one that is not. Only the label colour
            // changes; the button stays clickable.
            set { Label.color = value ? Color.white : Color.gray; }
        }

        public bool Selected
        {
            set { Button.SetColorsSelectedState(value); }
        }

        public IToolButton ToolButton { get; private set; }


        /// <summary>
        /// Measures text by writing it into the label, so the label keeps that text afterwards. Set
        /// the real text again if a different string was measured.
        /// </summary>
        public float CalculatePrintedSize(string text)
        {
            Label.text = text;

            return Label.printedSize.x;
        }

        public float CalculateResultWidth(float labelWidth)
        {
            // The width is the tool button's right edge (its x plus half its width) plus the
            // label's left and right anchor offsets, the label width and the right background. For
            // example, with x 32, scale 40, anchors 4 and 4, label 100 and background 10, this
            // gives 32+20+4+100+4+10 = 170.
            return ToolButton.Obj.Transform.LocalPosition.x + ToolButton.Scale.x * 0.5f + Label.leftAnchor.absolute +
                   labelWidth + Label.rightAnchor.absolute + _rBackground.width;
        }

        public void Initialize(IRecipe recipe, IAtlas atlas, int size, int count, bool canBeCrafted,
            ITransform parent, string objectName, UIScrollView uiScrollView, FontType fontType)
        {
            // The result's item name becomes the label and the recipe becomes the value. In the
            // default unchecked context, a count above 255 wraps when cast to byte (for example,
            // 300 becomes 44).
            Initialize(parent, objectName, recipe.CraftingResult.ItemName, recipe, canBeCrafted, size,
                recipe.CraftingResult, uiScrollView, (byte) count, fontType);
        }

        public void SetToolButton(IToolButton toolButton)
        {
            ToolButton = toolButton;
            // Scales, hides the background and positions the button in that order. It keeps the
            // reference in ToolButton, which Initialize, Update and CalculateResultWidth all read.
            ToolButton.SetLocalScale(ToolButtonScale);
            ToolButton.DisableBackground();
            ToolButton.SetLocalPosition(new Vector2(ToolButtonXPosition, 0));
        }

        public void Update(ICraftRecipesListViewModel model)
        {
            CanBeCrafted = model.CanBeCrafted;
            Label.text = model.Recipe.CraftingResult.ItemName;
            SetValue(model.Recipe);
            // Count is narrowed to byte here too, so large counts wrap the same way as in
            // Initialize.
            ToolButton.Reinitialize(model.Recipe.CraftingResult, (byte) model.Count, 1.0f);
        }

        protected void Initialize(ITransform parent, string objectName, string displayName, object value,
            bool canBeCrafted, int width, ItemStack craftingResult, UIScrollView uiScrollView, byte count,
            FontType fontType)
        {
            // Anchoring the label's left edge to the button backgrounds keeps the text just right
            // of the icon. This throws if SetToolButton has not run yet.
            Label.leftAnchor.target = ToolButton.BackgroundsTransform;
            CanBeCrafted = canBeCrafted;
            ToolButton.Reinitialize(craftingResult, count, 1.0f);
            base.Initialize(parent, objectName, displayName, value, fontType, uiScrollView, width);
            // The row always starts unselected once the base initialization has finished.
            Selected = false;
        }
    }
}
