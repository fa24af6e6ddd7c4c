/*
 * Declares the hotbar view contract. Initialize takes the player inventory. Layout is driven by
 * SetAnchor, SetOffset, SetLeftHandMode and the settable LocalScale, while slots are refreshed
 * through Update and the two UpdateHotbar overloads. Callers read the DeadArea rectangle, the
 * width, the NGUI widget and per-index buttons and workbench slot transforms. Clicks, long
 * presses, the inventory button and readiness come back as events.
 */
using System;
using Planet.Model.Inventory;
using Planet.Tools.NGUIExtensions;
using Planet.View.Shared.ToolButton;
using Uniject;
using Uniject.Interface;
using UnityEngine;

namespace Planet.Controller.Game.Toolbox.Hotbar
{
    public interface IHotbarController : IViewController, IReleasable
    {
        Rect DeadArea { get; }
        int HotbarWidth { get; }
        float LocalScale { get; set; }
        ITransform InventoryButton { get; }
        UIWidget Widget { get; }

        IToolButton GetToolButton(int index);
        ITransform GetWorkbenchSlotTransform(int index);

        void Initialize(IInventoryPlayer inventory);
        void Reset();
        void SetAnchor(AnchorAdvanced anchor, Transform blockNameLabelParent);
        void SetBlockNameText(string value);
        void SetColor(Color hudColor);
        void SetLeftHandMode(bool isLeftHandMode);
        void SetOffset(int offset);
        void Update(IToolButton toolButton);
        /// <summary>
        /// Takes one slot, and selectSlot defaults to true, so a call with only the slot also
        /// selects it; the overload below takes no slot.
        /// </summary>
        void UpdateHotbar(int slot, bool selectSlot = true);
        void UpdateHotbar();
        void DeselectButton (IToolButton button);
        void DeselectAllButtons ();
        /// <summary>
        /// Passes an int, unlike the parameterless Ready of IToolboxController and
        /// ITopButtonsController.
        /// </summary>
        event Action<int> Ready;
        event Action ShowInventoryButtonClicked;
        event Action<IToolButton> ToolButtonClicked;
        event Action<IToolButton> ToolButtonLongPress;

    }
}
