/*
 * Shows a chest's 27 slots in the base palette above a second palette holding the player's
 * inventory, and moves items between them. A press in the chest palette sends items to the player
 * inventory, and a press in the inventory palette sends them into the chest, both through the base
 * slot-click event. Each move may also launch a pooled animated icon that flies between the two
 * buttons. A per-source-slot counter limits how many icons can be in flight from one slot. The
 * chest entity's slot notifications update the chest palette.
 */
using System;
using System.Collections.Generic;
using Planet.Enums;
using Planet.Model.Entity.TileEntity;
using Planet.Model.Inventory;
using Planet.Model.Map.Item;
using Planet.Service.Localization;
using Planet.Tools.Extensions;
using Planet.Tools.NGUIExtensions;
using Planet.View.Factory;
using Planet.View.Game.HotbarView;
using Planet.View.Shared.Palette;
using Planet.View.Shared.ToolButton;
using Planet.View.UIRootInheritor;
using UnityEngine;
using Uniject;
using Uniject.Impl;
using Uniject.Interface;

namespace Planet.View.Game.Toolbox.ChestWindow
{
    internal class ChestWindowView : TileEntityWindowView, IChestWindowView
    {
        #region Resources

        [Specify("BackgroundInner/TopStrip/InventoryLabel", CreateIfMissing = true)]
        private UILabel _inventoryLabel;

        /// <summary>
        /// Second palette for the player's inventory; presses on it are routed with
        /// `toPlayerInventory` false.
        /// </summary>
        [Specify("BackgroundInner/InventoryPalette", CreateIfMissing = true)]
        private Palette _inventoryPalette;

        #endregion

        private readonly IPoolableFactory<IAnimatedIconContainer> _animatedIconContainerFactory;

        private ITileEntity _chestTileEntity;

        /// <summary>
        /// Number of icon animations in flight per source slot index; it is raised when an icon
        /// starts and lowered when one finishes.
        /// </summary>
        private Dictionary<int, int> _animatedIconsDict = new Dictionary<int, int>();

        public ChestWindowView(
            [Resource("Prefabs/View/Game/Toolbox/ChestWindow",
                 ScenePath = "UI Root/Game/Toolbox")] TestableGameObject obj,
            IUIRootInheritor uiRoot,
            IHotbarView hotbarView,
            IToolButtonFactory toolButtonFactory,
            IPoolableFactory<IAnimatedIconContainer> animatedIconContainerFactory,
            ILocalizationService localizationService)
            : base(obj, uiRoot, hotbarView, toolButtonFactory, localizationService)
        {
            _inventoryPalette.ToolButtonPressed +=
                (button, progress) => PaletteOnToolButtonPressed(button, progress, false);
            _inventoryPalette.SetToolButtonFactory(toolButtonFactory);
            _animatedIconContainerFactory = animatedIconContainerFactory;
        }

        /// <summary>
        /// Refreshes the inventory palette from the given slots and then re-reads all 27 chest
        /// slots from the entity.
        /// </summary>
        public void Refresh(List<InventorySlot> inventorySlots)
        {
            _inventoryPalette.Refresh(inventorySlots);

            for (int c = 0; c < 27; c++)
            {
                ChestTileEntityOnNotifyUpdateTileEntity(c);
            }
        }

        public override void SetTileEntity(ITileEntity tileEntity)
        {
            _chestTileEntity = tileEntity;
            _chestTileEntity.NotifyUpdateTileEntity += ChestTileEntityOnNotifyUpdateTileEntity;
        }

        public override void Close()
        {
            base.Close();
            // Drops every in-flight count and returns all animated icons to the pool, so a
            // reopened window starts with no animations.
            _animatedIconsDict.Clear();
            _animatedIconContainerFactory.PutAll();
            _chestTileEntity.NotifyUpdateTileEntity -= ChestTileEntityOnNotifyUpdateTileEntity;
        }

        private void ChestTileEntityOnNotifyUpdateTileEntity(int slot)
        {
            Palette.UpdateSlot(_chestTileEntity[slot], slot);
        }

        /// <summary>
        /// Returns a finished icon to the pool and lowers its source slot's count, never below
        /// zero.
        /// </summary>
        private void AnimatedIconContainerOnAnimationFinished(IAnimatedIconContainer animatedIconContainer)
        {
            animatedIconContainer.AnimationFinished -= AnimatedIconContainerOnAnimationFinished;
            if (_animatedIconsDict.ContainsKey(animatedIconContainer.SourceSlot))
            {
                _animatedIconsDict[animatedIconContainer.SourceSlot] =
                    MathU.Max(0, _animatedIconsDict[animatedIconContainer.SourceSlot] - 1);
            }
            _animatedIconContainerFactory.Put(animatedIconContainer);
        }

        #region PrietaryMethods

        protected override void InitializeInterface()
        {
            // The chest palette gets 27 buttons and the inventory palette gets the configured
            // inventory size.
            AddToolButtonsToPalette(new InventorySlot[27], true);
            _inventoryPalette.AddButtons(new InventorySlot[MaxInventorySize], true);

            Vector2 topStripScale = TopStrip.GetVector2Scale();
            Vector2 backgroundScale = BackgroundInner.GetVector2Scale();

            // Height left under the top strip and two small margins, shared by both palettes.
            float backgroundY = backgroundScale.y - (topStripScale.y + 2 * Tools.Tools.SmallMargin);
            Vector2 paletteScale = new Vector2(
                backgroundScale.x - 2 * Tools.Tools.SmallMargin - 8 * Tools.Tools.BigMargin,
                backgroundY);
            // The area is divided among twice the chest's item count because both palettes share
            // it. The result is used for the cell size of both palettes, and only when it is
            // larger than the current size.
            int countItemsToProcess = 2 * Palette.ItemsCount;
            float optimalCellSize = MathU.Sqrt(paletteScale.x * paletteScale.y /
                                               countItemsToProcess);
            if (optimalCellSize > Palette.CellSize)
            {
                Palette.CellSize = _inventoryPalette.CellSize = optimalCellSize;
            }

            int width = MathU.FloorToInt(paletteScale.x / Palette.CellSize);
            // Half the columns that fit go to each palette; for example, 20 fitting columns gives
            // each palette 10.
            width = MathU.FloorToInt(width * 0.5f);

            Palette.Initialize(width);
            _inventoryPalette.Initialize(width);

            Palette.ResetPosition();
            _inventoryPalette.ResetPosition();

            // Reports the laid-out state and then fills the chest palette from the entity.
            OnUpdated();

            for (int c = 0; c < 27; c++)
            {
                ChestTileEntityOnNotifyUpdateTileEntity(c);
            }
        }

        protected override void PaletteOnToolButtonPressed(IToolButton toolButton, float progress)
        {
            PaletteOnToolButtonPressed(toolButton, progress, true);
        }

        protected override void UpdateLocalization()
        {
            Label.text = LangResources.Survival.Chest;
            _inventoryLabel.text = LangResources.Game.Inventory;
        }

        public override IList<IReleasable> Release()
        {
            IList<IReleasable> releasables = base.Release();
            // The icon pool is handed to the caller for release along with the base view's
            // releasables.
            releasables.Add(_animatedIconContainerFactory);

            _animatedIconsDict.Clear();
            _animatedIconsDict = null;

            return releasables;
        }

        /// <summary>
        /// Chooses the target slot and starts the fly animation before raising the move. The count
        /// is the pressed share of the stack, rounded up and never below 1 (for example, 5 at 0.5
        /// gives 3).
        /// </summary>
        private void PaletteOnToolButtonPressed(IToolButton toolButton, float progress, bool toPlayerInventory)
        {
            int targetSlotIndex = GetTargetSlotIndex(toolButton.ItemStack, toPlayerInventory);
            InitAnimatedIconContainer(toolButton, toPlayerInventory, targetSlotIndex);
            byte count = (byte)MathU.CeilToInt(toolButton.ItemStack.StackSize * progress);
            if (count == 0)
            {
                count = 1;
            }

            OnTileEntitySlotClicked(_chestTileEntity, toolButton.Index, count, toPlayerInventory, -1);
        }

        /// <summary>
        /// Searches the palette that receives the items. A non-full stack with the same item id and
        /// damage is chosen at once; otherwise the first empty slot is used. Returns -1 if neither
        /// exists.
        /// </summary>
        private int GetTargetSlotIndex(ItemStack sourceItemStack, bool toPlayerInventory)
        {
            int targetSlot = -1;
            Palette palette = toPlayerInventory ? _inventoryPalette : Palette;
            for (int c = 0; c < palette.ItemsCount; c++)
            {
                IToolButton button = palette.GetButtonBySlotIndex(c);
                if (button == null || button.ItemStack == null || button.ItemStack.Item == null)
                {
                    if (targetSlot == -1)
                    {
                        targetSlot = c;
                    }
                }
                else if (button.ItemStack.Item != null && button.ItemStack.Item.Id == sourceItemStack.Item.Id &&
                         button.ItemStack.ItemDamage == sourceItemStack.ItemDamage &&
                         button.ItemStack.StackSize < button.ItemStack.MaxStackSize)
                {
                    targetSlot = c;
                    break;
                }
            }
            return targetSlot;
        }

        /// <summary>
        /// No icon is started when there is no target slot, or when the source slot already has at
        /// least as many icons in flight as its stack size.
        /// </summary>
        private void InitAnimatedIconContainer(IToolButton toolButton, bool moveToPlayerInventory, int targetSlotIndex)
        {
            int sourceSlotIndex = toolButton.Index;
            if (targetSlotIndex == -1 || _animatedIconsDict.ContainsKey(sourceSlotIndex) && _animatedIconsDict[sourceSlotIndex] >= toolButton.ItemStack.StackSize)
            {
                return;
            }
            IAnimatedIconContainer animatedIconContainer = _animatedIconContainerFactory.Create();
            animatedIconContainer.AnimationFinished += AnimatedIconContainerOnAnimationFinished;
            // `from` is always a chest index and `to` is always an inventory index, whichever way
            // the items move; only the start and finish points swap with the direction.
            int from = moveToPlayerInventory ? sourceSlotIndex : targetSlotIndex;
            int to = moveToPlayerInventory ? targetSlotIndex : sourceSlotIndex;
            Vector3 chestButtonPosition = Palette.GetButtonBySlotIndex(from).GetPosition();
            Vector3 playerInventoryPosition = _inventoryPalette.GetButtonBySlotIndex(to).GetPosition();

            Vector3 iconsStartPosition =
                moveToPlayerInventory ? chestButtonPosition : playerInventoryPosition;
            Vector3 iconsFinishPosition =
                moveToPlayerInventory ? playerInventoryPosition : chestButtonPosition;

            if (_animatedIconsDict.ContainsKey(sourceSlotIndex))
            {
                _animatedIconsDict[sourceSlotIndex]++;
            }
            else
            {
                _animatedIconsDict.Add(sourceSlotIndex, 1);
            }
            animatedIconContainer.Initialize(toolButton.Sprites, iconsStartPosition,
                iconsFinishPosition, sourceSlotIndex);
        }

        #endregion
    }
}
