/*
 * The common toolbox contract shared by the creative, survival and tutorial variants. It wraps the
 * hotbar: Initialize takes the player inventory, CalculateHotbarSize takes layout input, and
 * several members repeat IHotbarController ones under Hotbar-prefixed names. Show, Close,
 * ShowInventory and BlockInventoryShow control the windows, and WindowStateChanged reports their
 * state as a bool.
 */
using System;
using Planet.Model.Inventory;
using Planet.Tools.NGUIExtensions;
using Planet.View.Shared.ToolButton;
using Uniject.Interface;
using UnityEngine;

namespace Planet.Controller.Game.Toolbox
{
    public interface IToolboxController : IReleasable
    {
        Rect DeadArea { get; }
        int HotbarSize { get; }
        float HotbarLocalScale { get; set; }
        bool WindowIsShowing { get; }
        UIWidget HotbarWidget { get; }

        void BlockInventoryShow(bool value);
        /// <summary>
        /// Takes the same anchor and label parent arguments as IHotbarController.SetAnchor.
        /// </summary>
        void CalculateHotbarSize(AnchorAdvanced anchor, Transform blockNameLabelParent);
        void Close();
        void Initialize(IInventoryPlayer inventory);
        void Reset();
        void SetColor(Color color);
        void SetLeftHandMode(bool isLeftHandedMode);
        void SetOffset(int offset);
        void SetScale(float scale);
        void Show();
        void UpdateHotBar();
        /// <summary>
        /// selectSlot defaults to true, as in IHotbarController.UpdateHotbar; the overload above
        /// takes no slot.
        /// </summary>
        void UpdateHotBar(int slot, bool selectSlot = true);
        void ShowInventory();
        void DeselectAllHotbarButtons();
        IToolButton HotBarGetToolButtonByIndex(int index);
        void SetBlockNameText(string value);
        event Action Ready;
        event Action<bool> WindowStateChanged;
        /// <summary>
        /// Carries the clicked tool button together with a bool.
        /// </summary>
        event Action<IToolButton, bool> InventoryToolButtonClicked;
    }
}
