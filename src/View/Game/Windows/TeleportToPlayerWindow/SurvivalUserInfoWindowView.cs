/*
 * Extends the user info window by mirroring the same parameters onto an animated player icon.
 * SetParameters first lets the base class fill its fields, then resets the icon: it applies the
 * skin, removes every armor type and clears the head item, so nothing from a player shown earlier
 * stays. Each non-null stack is then worn: an ItemArmor goes on by its type, material and colour,
 * and any other item goes on the head with its damage. The icon's renderer is switched on in Show
 * after the base show, and off in Close before the base close.
 */
using System;
using System.Collections.Generic;
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Map.Block.Builder;
using Planet.Model.Map.Item;
using Planet.Model.Map.Item.Data;
using Planet.Model.Network.Multiplayer;
using Planet.Service.Localization;
using Planet.View.Entity;
using Planet.View.Game.Toolbox.ArmorWindow.Components;
using Planet.View.UIRootInheritor;
using Uniject;
using Uniject.Impl;
using UnityEngine;

namespace Planet.View.Game.Windows.TeleportToPlayerWindow
{
    /// <summary>
    /// Survival window about another player, which also shows the player in its skin and armor. A
    /// head slot holding no armor (a pumpkin or a skull) is drawn on the head.
    /// </summary>
    public class SurvivalUserInfoWindowView : UserInfoWindowView
    {
        [Specify("PlayerIcon", CreateIfMissing = true)]
        private ArmorPlayerIcon _playerIcon;

        public SurvivalUserInfoWindowView([Resource("Prefabs/View/Game/Windows/SurvivalUserInfoWindow", ScenePath = "UI Root/ModalWindowsPanel")] TestableGameObject obj,
            IUIRootInheritor inheritor, ILocalizationService localizationService, IAtlasResources atlasResources,
            IToolModelFactory toolModelFactory, IItemBuilder itemBuilder)
            : base(obj, inheritor, localizationService)
        {
            // The three services are handed to the icon once, at construction; nothing here sets
            // them again.
            _playerIcon.SetAtlasResources(atlasResources);
            _playerIcon.SetToolModelFactory(toolModelFactory);
            _playerIcon.SetItemBuilder(itemBuilder);
        }

        public override void SetParameters(EnemyInfo enemy, Dictionary<ArmorType, ItemStack> armors, Texture skinTexture,
            string nameLabelText, string labelText, bool isMuted)
        {
            base.SetParameters(enemy, armors, skinTexture, nameLabelText, labelText, isMuted);
            _playerIcon.SetSkin(skinTexture);
            foreach (ArmorType armorType in Enum.GetValues(typeof(ArmorType)))
            {
                _playerIcon.RemoveArmor(armorType);
            }
            _playerIcon.RemoveHeadItem(default(Item));
            // With a null dictionary the icon is left with the skin only.
            if (armors == null)
            {
                return;
            }
            foreach (var armor in armors)
            {
                var itemStack = armor.Value;
                if (itemStack == null)
                {
                    continue;
                }
                // The dictionary key is not used: the slot worn comes from the item's own Type.
                var armorItem = itemStack.Item as ItemArmor;
                if (armorItem == null)
                {
                    _playerIcon.WearHeadItem(itemStack.Item, itemStack.ItemDamage);
                    continue;
                }
                _playerIcon.WearArmor(armorItem.Type, armorItem.Material.Type, itemStack.RGB);
            }
        }

        public override void Show()
        {
            base.Show();
            // Drawing and animation start only after the base class has shown the window.
            _playerIcon.EnablePlayerRenderer(true);
            _playerIcon.SetAnimationState(true);
        }

        public override void Close()
        {
            _playerIcon.EnablePlayerRenderer(false);
            base.Close();
        }
    }
}
