/*
 * Holds the armor slot buttons and maps each one to an ArmorType by its position. Initialize must
 * run before ClearIcon(ArmorType) or SetArmor, which look buttons up by type and throw
 * KeyNotFoundException for a type that was never added. Setting armor loads the stack into the
 * button and hides its placeholder sprite; clearing empties the button and shows the placeholder
 * again. Button clicks are re-raised through IconClicked.
 */
using System;
using System.Collections.Generic;
using Planet.Enums;
using Planet.Model.Map.Item;
using Planet.Tools.Extensions;
using Planet.Tools.NGUIExtensions;
using Planet.View.Shared.ToolButton;
using Uniject;
using Uniject.Impl;
using UnityEngine;

namespace Planet.View.Game.Toolbox.ArmorWindow.Components
{
    public class ArmorIcons : TestableComponent
    {
        private readonly Dictionary<ArmorType, IIconToolButton> _icons = new Dictionary<ArmorType, IIconToolButton>(4);

        [Specify]
        private UISprite _background;

        [Specify("Table")]
        private UITablePositioned _table;

        public ArmorIcons(TestableGameObject obj)
            : base(obj)
        {
        }

        public event Action<IToolButton> IconClicked;

        private void IconOnClicked(IToolButton toolBtn)
        {
            OnIconClicked(toolBtn);
        }

        /// <summary>
        /// The array's order is the button order. Through the index-to-ArmorType cast, it also
        /// decides which armor type each placeholder sprite belongs to.
        /// </summary>
        private readonly string[] _toolButtonIconSprites = new[]
        {
            "Survival/Armor/Armor_3_Helmet",
            "Survival/Armor/Armor_0_Chestplate",
            "Survival/Armor/Armor_2_Leggings",
            "Survival/Armor/Armor_1_Boots"
        };

        public int Height
        {
            // Only the background's height changes; its current width is kept.
            set
            {
                _background.SetVector2Scale(_background.width, value);
            }
        }

        public Vector2 Size { get { return _background.GetVector2Scale(false); } }

        public string[] ToolButtonIconSprites { get { return _toolButtonIconSprites; } }

        public void ClearIcon(IIconToolButton toolButton)
        {
            toolButton.Clear();
            toolButton.ShowIcon();
        }

        public void ClearIcon(ArmorType type)
        {
            ClearIcon(_icons[type]);
        }

        /// <summary>
        /// Dictionary.Add throws on a duplicate key, so calling this a second time on the same
        /// instance throws.
        /// </summary>
        public void Initialize(IIconToolButton[] buttons)
        {
            for (int i = 0; i < buttons.Length; i++)
            {
                var button = buttons[i];
                button.Clicked += IconOnClicked;
                _icons.Add((ArmorType)i, button);
                button.SetParentTransform(_table.gameObject);
            }
        }

        public void SetArmor(ItemStack itemStack, ArmorType armorType)
        {
            _icons[armorType].Reinitialize(itemStack);
            _icons[armorType].HideIcon();
        }

        protected virtual void OnIconClicked(IToolButton toolButton)
        {
            if (IconClicked != null)
            {
                IconClicked(toolButton);
            }
        }
    }
}
