/*
 * Shows one crafting recipe as a clickable tile holding up to six small item buttons arranged in a
 * table. `Initialize` must be given the buttons before `SetRecipe` or `Clear` is used. `SetRecipe`
 * fills the buttons from the model and chooses between one row and two rows based on how many
 * ingredients there are. A click on the background raises `Clicked`.
 */
using System;
using System.Collections.Generic;
using Planet.Model.Inventory;
using Planet.Model.Map.Item;
using Planet.Model.View.Game.Toolbox.CraftWindow;
using Planet.Tools;
using Planet.Tools.Extensions;
using Planet.Tools.NGUIExtensions;
using Planet.View.Shared.ToolButton;
using UnityEngine;
using Uniject;
using Uniject.Impl;

namespace Planet.View.Game.Toolbox.CraftWindow.Components
{
    /// <summary>
    /// Button that contains recipe
    /// </summary>
    public class CraftButton : TestableComponent
    {
        public event Action Clicked;

        #region Resources

        [Specify]
        private UISprite _background;

        [Specify]
        private BoxCollider _collider;

        [Specify("Items")]
        private UITablePositioned _table;

        #endregion

        public const int ToolButtonCount = 6;
        public const float ToolButtonScale = .67f;
        private IToolButton[] _toolButtons;

        public UISprite Background
        {
            get { return _background; }
        }

        /// <summary>
        /// Assumes the background is centred on the object's local position, so half the scale is
        /// subtracted from it.
        /// </summary>
        public UnityEngine.Vector2 BottomLeftCorner
        {
            get
            {
                return (Vector2)Obj.Transform.LocalPosition - Scale * .5f;
            }
        }

        public UnityEngine.BoxCollider Collider
        {
            get { return _collider; }
        }

        public Vector2 Scale
        {
            get
            {
                return Background.GetVector2Scale();
            }
            set
            {
                Background.SetVector2Scale(value);
            }
        }

        public ITransform Table
        {
            get { return new UnityTransform(_table.gameObject); }
        }

        public Vector2 TopRightCorner
        {
            get
            {
                return (Vector2)Obj.Transform.LocalPosition + Scale * .5f;
            }
        }

        public CraftButton(TestableGameObject obj)
            : base(obj)
        {
            UIEventListener.Get(Background.gameObject).onClick += go => OnClick();
        }

        public void Clear()
        {
            foreach (IToolButton button in _toolButtons)
            {
                button.Clear();
            }
        }

        /// <summary>
        /// Fewer than `ToolButtonCount` buttons only logs an error; the array is still used. Each
        /// button is reparented into the table, scaled down and has its background removed.
        /// </summary>
        public void Initialize(IToolButton[] buttons)
        {
            if (buttons.Length < ToolButtonCount)
            {
                SLogger.LogError(SLogger.LogComponents.GUI,
                    "Amount of provided elements is less than required");
            }

            _toolButtons = buttons;

            foreach (IToolButton button in _toolButtons)
            {
                button.Obj.Transform.Parent = Table;
                button.SetLocalScale(ToolButtonScale);
                button.DisableBackground();
            }
        }

        public void SetRecipe(IList<ICraftButtonViewModel> model)
        {
            int modelCount = 0;
            for (int c = 0; c < _toolButtons.Length; c++)
            {
                if (c < model.Count)
                {
                    modelCount++;
                    // Each label reads "count/required": the model's count first, then the item
                    // stack's size. Counts above 99 are shown as "99+".
                    ItemStack itemStack = model[c].ItemStack;
                    IToolButton toolButton = _toolButtons[c];
                    int stackSize = model[c].Count;
                    toolButton.Reinitialize(itemStack, (byte)stackSize, 1f);

                    string stack = stackSize > 99 ? "99+" : stackSize.ToString();
                    toolButton.SetCount(string.Format("{0}/{1}", stack, itemStack.StackSize));
                }
                else
                {
                    _toolButtons[c].Clear();
                }
            }

            // At least 4 slots are laid out even for smaller recipes, so 2 ingredients size the
            // buttons as a row of 4.
            modelCount = MathU.Clamp(modelCount, 4, _toolButtons.Length);

            // Form ToolButtons. 
            float toolButtonXScale;

            // More than 4 ingredients use two rows: 5 or 6 give 3 columns, and each button is half
            // the inner height. Otherwise the buttons share the inner width across the slot count.
            if (modelCount > 4)
            {
                _table.columns = (modelCount + 1) / 2;
                toolButtonXScale = (Scale.y - _table.padding.y * 2) * 0.5f;
            }
            else
            {
                _table.columns = 0;
                toolButtonXScale = (Scale.x - _table.padding.x * 2 * 3) / modelCount;
            }

            for (int c = 0; c < _toolButtons.Length; c++)
            {
                _toolButtons[c].Scale = Vector2.one * toolButtonXScale;
            }

            // Asks the table to reposition its children after the column and size changes.
            _table.repositionNow = true;
        }

        #region PrietaryMethods

        private void OnClick()
        {
            OnClicked();
        }

        private void OnClicked()
        {
            if (Clicked != null)
            {
                Clicked();
            }
        }
        #endregion
    }
}
