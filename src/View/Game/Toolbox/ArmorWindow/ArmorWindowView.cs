/*
 * Builds the survival armor window: a column of armor slot buttons, a player preview that wears
 * what is equipped, and an inventory palette beside them. The constructor makes one icon button
 * per armor sprite, binds the buttons to inventory slots counting up from FirstArmorSlotIndex, and
 * hands the preview the atlas, tool model factory and item builder it needs later. Initialize must
 * run before any layout happens. The first Background change then lays out the palette once and
 * raises InterfaceInitialized. Refresh and SetArmor push item stacks into both the preview and the
 * icons. Clicks on icons that hold a stack are passed on through IconClicked.
 */
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Inventory;
using Planet.Model.Map.Block.Builder;
using Planet.Model.Map.Item;
using Planet.Model.Map.Item.Data;
using Planet.Service.Localization;
using Planet.Tools;
using Planet.Tools.Extensions;
using Planet.Tools.NGUIExtensions;
using Planet.View.Entity;
using Planet.View.Factory;
using Planet.View.Game.HotbarView;
using Planet.View.Game.Toolbox.ArmorWindow.Components;
using Planet.View.Shared.Palette;
using Planet.View.Shared.ToolButton;
using Planet.View.UIRootInheritor;
using System;
using System.Collections.Generic;
using Uniject;
using Uniject.Impl;
using Uniject.Interface;
using UnityEngine;

namespace Planet.View.Game.Toolbox.ArmorWindow
{
    internal class ArmorWindowView : PaletteToolboxWindowView, IArmorWindowView
    {
        [Specify("BackgroundInner/Icons", CreateIfMissing = true)]
        private ArmorIcons _armorIcons;

        [Specify("BackgroundInner/PlayerIcon", CreateIfMissing = true)]
        private ArmorPlayerIcon _playerIcon;

        [Specify("BackgroundInner/PlayerIcon/Model")]
        private GameObject _playerModel;

        public event Action<IToolButton> IconClicked;

        public event Action InterfaceInitialized;

        public ArmorWindowView([Resource("Prefabs/View/Game/Toolbox/ArmorWindow", ScenePath = "UI Root/Game/Toolbox")]TestableGameObject obj,
            IUIRootInheritor uiRoot, IHotbarView hotbarView, IToolButtonFactory toolButtonFactory, IAtlasResources atlasResources, IToolModelFactory toolModelFactory,
            IItemBuilder itemBuilder, ILocalizationService localizationService)
            : base(obj, uiRoot, hotbarView, toolButtonFactory, localizationService)
        {
            // One button per sprite. ArmorIcons.Initialize casts each button's index to ArmorType,
            // so index i here becomes that armor type's icon.
            var toolButtons = new IIconToolButton[_armorIcons.ToolButtonIconSprites.Length];

            for (int i = 0; i < _armorIcons.ToolButtonIconSprites.Length; i++)
            {
                // Slot numbers run 36, 37, 38, 39 for i = 0..3. SetArmor reverses this with slot -
                // FirstArmorSlotIndex.
                int slot = FirstArmorSlotIndex + i;
                var iconSprite = _armorIcons.ToolButtonIconSprites[i];

                // The button is created without a parent; ArmorIcons.Initialize reparents it under
                // its table. Its name is just the index.
                var toolButton = toolButtonFactory.CreateToolButton<IIconToolButton>((ITransform)null, i.ToString(), slot, false);
                toolButton.SetIconSprite(iconSprite);

                toolButtons[i] = toolButton;
            }

            _armorIcons.Initialize(toolButtons);
            _armorIcons.IconClicked += ArmorIconsOnIconClicked;

            _playerIcon.SetAtlasResources(atlasResources);
            _playerIcon.SetToolModelFactory(toolModelFactory);
            _playerIcon.SetItemBuilder(itemBuilder);
        }

        /// <summary>
        /// Hides the preview's models for this type, which also drops a worn head item when the
        /// type is Helmet. It then empties the icon and shows its placeholder sprite again.
        /// </summary>
        public void ClearArmorIcon(ArmorType armorType)
        {
            _playerIcon.RemoveArmor(armorType);
            _armorIcons.ClearIcon(armorType);
        }

        private const int FirstArmorSlotIndex = 36;
        /// <summary>
        /// Items with either of these two ids are head items rather than ItemArmor. They are drawn
        /// as a mesh on the head and shown in the Helmet icon.
        /// </summary>
        private const int PumpkinItemId = 86;
        private const int SkullItemId = 397;
        /// <summary>
        /// Set by Initialize and read by InitializeInterface to decide how many empty palette slots
        /// to create.
        /// </summary>
        private int _maxInventorySize;

        public void Initialize(int maxInventorySize, Texture texture)
        {
            // The size is stored before subscribing because the change handler reads it.
            _maxInventorySize = maxInventorySize;
            UpdatePlayerSkin(texture);
            Background.onChange += BackgroundOnChange;
        }

        /// <summary>
        /// Each index i is cast to ArmorType, so armorContents must follow that enum's order. A
        /// null entry clears that slot.
        /// </summary>
        public void Refresh(ItemStack currentItem, ItemStack[] armorContents, InventorySlot[] inventoryArmorContents)
        {
            for (int i = 0; i < armorContents.Length; i++)
            {
                var contentItemStack = armorContents[i];
                if (contentItemStack == null)
                {
                    var armorType = (ArmorType)i;
                    ClearArmorIcon(armorType);
                    continue;
                }

                // Head items always go to the Helmet icon, whatever index they sit at.
                if (contentItemStack.Item.Id == PumpkinItemId || contentItemStack.Item.Id == SkullItemId)
                {
                    _playerIcon.WearHeadItem(contentItemStack.Item, contentItemStack.ItemDamage);
                    _armorIcons.SetArmor(contentItemStack, ArmorType.Helmet);
                    continue;
                }

                // Any other stack is treated as ItemArmor. The item's own Type, not the index,
                // picks the models and the icon.
                var armorItem = (ItemArmor)contentItemStack.Item;
                var type = armorItem.Type;

                _playerIcon.WearArmor(type, armorItem.Material.Type, contentItemStack.RGB);
                _armorIcons.SetArmor(contentItemStack, type);
            }

            // The palette is refreshed separately from the armor icons, using the inventory's
            // armor slots.
            Palette.Refresh(inventoryArmorContents);
        }

        public void SetArmor(ItemStack itemStack, int slot)
        {
            var armorType = (ArmorType)(slot - FirstArmorSlotIndex);

            if (itemStack.Item.Id == PumpkinItemId || itemStack.Item.Id == SkullItemId)
            {
                _playerIcon.WearHeadItem(itemStack.Item, itemStack.ItemDamage);
                _armorIcons.SetArmor(itemStack, ArmorType.Helmet);
                return;
            }
            var armorItem = (ItemArmor)itemStack.Item;
            var type = armorItem.Type;

            // A helmet and a head item cannot both be shown, so the head mesh is taken off before
            // the helmet models are turned on.
            if (type == ArmorType.Helmet)
            {
                _playerIcon.RemoveHeadItem(default(Item));
            }

            _playerIcon.WearArmor(type, armorItem.Material.Type, itemStack.RGB);
            _armorIcons.SetArmor(itemStack, type);
        }

        public void SetItemGameObject(ItemStack currentItem)
        {
            _playerIcon.SetWeapon(currentItem);
        }

        public void EnablePlayerRenderer(bool state)
        {
            _playerIcon.EnablePlayerRenderer(state);
        }

        public void ShowPlayerModel()
        {
            _playerModel.SetActive(true);
        }

        public void HidePlayerModel()
        {
            _playerModel.SetActive(false);
        }

        public void UpdatePlayerSkin(Texture texture)
        {
            _playerIcon.SetSkin(texture);
        }

        /// <summary>
        /// Both events are cleared so the window no longer calls back into its subscribers after
        /// release.
        /// </summary>
        public override IList<IReleasable> Release()
        {
            InterfaceInitialized = null;
            IconClicked = null;

            return base.Release();
        }

        public override void Close()
        {
            base.Close();
            // The preview is switched off after the base close runs.
            _playerIcon.Enabled = false;
        }

        public override void Show()
        {
            base.Show();
            _playerIcon.Enabled = true;
            // Showing the window also restarts the preview's animation.
            _playerIcon.SetAnimationState(true);
        }

        private void ArmorIconsOnIconClicked(IToolButton toolButton)
        {
            // Clicks on empty armor slots are ignored.
            if (toolButton.ItemStack == null)
                return;

            OnIconClicked(toolButton);
        }

        protected override void UpdateLocalization()
        {
            Label.text = LangResources.Survival.Armor;
        }

        private void BackgroundOnChange()
        {
            // Setting the handler to null makes the layout run only on the first background
            // change.
            Background.onChange = null;
            InitializeInterface();
        }

        /// <summary>
        /// Fills the palette with _maxInventorySize empty slots, then splits the inner background
        /// between the armor block on the left and the palette on the right. The usable height is
        /// the inner height minus the top strip.
        /// </summary>
        private void InitializeInterface()
        {
            AddToolButtonsToPalette(new InventorySlot[_maxInventorySize], false);

            var backgroundInnerScale = BackgroundInner.GetVector2Scale(false);
            var topStripScale = TopStrip.GetVector2WithAnchorsScale().y;

            backgroundInnerScale.y -= topStripScale;

            // The armor block is the preview plus the icon column, with three small margins around
            // them. The palette gets what remains, minus one more margin.
            var armorIconsWidth = _playerIcon.Size.x + _armorIcons.Size.x + 3 * Tools.Tools.SmallMargin;
            var paletteWidth = backgroundInnerScale.x - (armorIconsWidth + Tools.Tools.SmallMargin);

            var paletteScale = new Vector2(paletteWidth, backgroundInnerScale.y);
            // This is the side of a square cell that would let ItemsCount cells fill the palette
            // area. For example, 300x200 with 60 items gives sqrt(1000), about 31.6. The cell size
            // is only ever raised: if CellSize is 40, it stays 40, and 300/40 gives 7 columns.
            var cellSize = Mathf.Sqrt(paletteScale.x * paletteScale.y / Palette.ItemsCount);

            if (cellSize > Palette.CellSize)
            {
                Palette.CellSize = cellSize;
            }

            int countCells = Mathf.FloorToInt(paletteScale.x / Palette.CellSize);

            // The preview's centre sits one margin plus half its width in from the left edge. It
            // is lowered by half the top strip.
            _playerIcon.SetLocalPosition(-backgroundInnerScale.x * 0.5f + Tools.Tools.SmallMargin + _playerIcon.Size.x * 0.5f, -topStripScale * 0.5f);
            _armorIcons.Height = (int)(backgroundInnerScale.y - 2 * Tools.Tools.SmallMargin);
            // The icon column is placed just right of the preview, one margin apart.
            _armorIcons.SetLocalPosition(_playerIcon.GetLocalPosition().x + Tools.Tools.SmallMargin + _playerIcon.Size.x * 0.5f + _armorIcons.Size.x * 0.5f, -topStripScale * 0.5f);

            // If not even one column fits, the preview is shrunk so that one cell, three margins
            // and the scroll bars still fit. For example, inner width 200, cell 40, margin 5 and
            // scroll bars 10 leave 135; with an armor block 180 wide the scale is 0.75. Positions
            // were set before this scaling.
            if (countCells < 1)
            {
                var backgroundInnerWithScrollBarsWidth = backgroundInnerScale.x - Palette.CellSize - 3 * Tools.Tools.SmallMargin - Palette.ScrollBarsXScale;

                var resizeScale = backgroundInnerWithScrollBarsWidth / armorIconsWidth;

                _playerIcon.SetLocalScale(_playerIcon.GetLocalScale() * resizeScale);

                armorIconsWidth = armorIconsWidth * resizeScale;

                paletteWidth = backgroundInnerScale.x - (armorIconsWidth + Tools.Tools.SmallMargin);

                countCells = Mathf.FloorToInt(paletteWidth / Palette.CellSize);
            }

            Palette.Initialize(countCells);

            OnInterfaceInitialized();
        }

        private void OnInterfaceInitialized()
        {
            if (InterfaceInitialized != null)
            {
                InterfaceInitialized();
            }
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
