/*
 * Extends the toolbox contract for survival play. It adds entry points for tile entity, craft,
 * armor, workbench and status effect windows, plus the inventory. Its events report armor changes,
 * inventory long presses, tile entity slot clicks and the closing of a toolbox window. Each of
 * these event signatures matches one on the window controllers.
 */
using System;
using Planet.Controller.Shared.Windows.DialogWindow;
using Planet.Enums;
using Planet.Model;
using Planet.Model.Entity.TileEntity;
using Planet.Model.Inventory;
using Planet.Model.Map.Item;
using Planet.Model.StatusEffects;
using Planet.View.Shared.ToolButton;
using UnityEngine;
using Uniject;
using Uniject.Interface;

namespace Planet.Controller.Game.Toolbox
{
    public interface ISurvivalToolboxController : IToolboxController
    {
        /// <summary>
        /// Mirrors IHotbarController.HotbarWidth, while the base IToolboxController separately
        /// exposes HotbarSize.
        /// </summary>
        int HotbarWidth { get; }

        void ShowTileEntityWindow(ITileEntity tileEntity);

        void UpdateCraftWindow(bool enableCraftButton = false);
        void UpdateWeaponInArmorWindow();
        void EnablePlayerRendererInArmorWindow(bool state);

        void UpdateTileEntityView(ITileEntity tileEntity);

        event Action<IToolButton> ArmorChanged;
        event Action<IToolButton> InventoryToolButtonLongPressed;
        /// <summary>
        /// Same five-argument signature as ITileEntityWindowController.TileEntitySlotClicked, so a
        /// handler for one fits the other.
        /// </summary>
        event Action<ITileEntity, ItemStack, int, bool, int> TileEntitySlotClicked;
        event Action ToolboxWindowClosed;

        void CloseInventory();
        void ShowWorkbenchWindow();
        void UpdateStatusEffects(System.Collections.Generic.List<StatusEffect> list);
    }
}
