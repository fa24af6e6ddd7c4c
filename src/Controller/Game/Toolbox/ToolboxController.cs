/*
 * Abstract toolbox base that owns the hotbar and inventory window controllers and tracks whether a
 * toolbox window is up. The constructor subscribes to their click and close events;
 * CalculateHotbarSize or SetOffset then subscribe to the hotbar's Ready. The first Ready stores
 * the hotbar size, initializes and shows the inventory window, and through the delayed launcher
 * later resets its position, hides it and raises Ready. WindowIsShowing is mostly updated through
 * OnWindowStateChanged, which subclasses override, and Release stops pending delayed actions,
 * clears subscribers and returns the controllers for release.
 */
using System;
using System.Collections.Generic;
using Planet.Controller.Game.Toolbox.Hotbar;
using Planet.Controller.Game.Toolbox.InventoryWindow;
using Planet.Enums;
using Planet.Model.Inventory;
using Planet.Tools;
using Planet.Tools.Extensions;
using Planet.View;
using Planet.View.Game.Toolbox;
using Planet.View.Shared.ToolButton;
using Uniject.Interface;
using UnityEngine;

namespace Planet.Controller.Game.Toolbox
{
    public abstract class ToolboxController : IToolboxController
    {
        public event Action Ready;
        public event Action<IToolButton, bool> InventoryToolButtonClicked;
        public event Action<bool> WindowStateChanged;

        /// <summary>
        /// Written by OnWindowStateChanged, by Close, and by subclasses directly.
        /// </summary>
        public bool WindowIsShowing { get; protected set; }
        
        public UIWidget HotbarWidget { get { return HotbarController.Widget; } }
        public Rect DeadArea { get { return HotbarController.DeadArea; } }

        /// <summary>
        /// Set only by the first Ready from the hotbar; it stays 0 until then.
        /// </summary>
        public int HotbarSize { get; private set; }
        public float HotbarLocalScale
        {
            get { return HotbarController.LocalScale; }
            set { HotbarController.LocalScale = value; }
        }

        protected IHotbarController HotbarController;
        protected IInventoryWindowController InventoryWindowController;

        private readonly IDelayedStartLauncher _delayedStartLauncher;
        /// <summary>
        /// While true, ShowInventory does nothing in either direction, so a showing inventory
        /// cannot be toggled closed through it either.
        /// </summary>
        private bool _inventoryShowIsBlocked;
        /// <summary>
        /// Separates the one-time setup on the first hotbar Ready from later Ready calls, which
        /// only forward to OnReady.
        /// </summary>
        private bool _isReady;

        private readonly IToolboxView _view;

        protected ToolboxController(IToolboxView view, IHotbarController hotbarController,
                IInventoryWindowController inventoryWindowController, IDelayedStartLauncher delayedStartLauncher)
        {
            _view = view;
            HotbarController = hotbarController;
            InventoryWindowController = inventoryWindowController;
            _delayedStartLauncher = delayedStartLauncher;

            HotbarController.ShowInventoryButtonClicked += HotbarControllerOnShowInventoryButtonClicked;
            HotbarController.ToolButtonClicked += HotbarControllerOnToolButtonClicked;

            InventoryWindowController.ToolButtonClicked += InventoryWindowControllerOnToolButtonClicked;
            InventoryWindowController.Closed += InventoryWindowControllerOnClosed;
        }

        public virtual IList<IReleasable> Release()
        {
            // Runs before the controllers are nulled, since the pending delayed step from the
            // first Ready uses InventoryWindowController.
            _delayedStartLauncher.StopAll();
            // Assigning null drops every subscriber of these events; subclasses append their own
            // controllers to the returned list.
            WindowStateChanged = null;
            InventoryToolButtonClicked = null;
            Ready = null;
            
            var list = new List<IReleasable>
            {
                InventoryWindowController,
                HotbarController
            };

            InventoryWindowController = null;
            HotbarController = null;

            return list;
        }

        public void BlockInventoryShow(bool value)
        {
            _inventoryShowIsBlocked = value;
        }

        public void CalculateHotbarSize(Tools.NGUIExtensions.AnchorAdvanced anchor, Transform blockNameLabelParent)
        {
            HotbarController.SetAnchor(anchor, blockNameLabelParent);
            // This subscription is what leads to the one-time setup in HotbarControllerOnReady.
            HotbarController.Ready += HotbarControllerOnReady;
        }

        public virtual void Close()
        {
            WindowIsShowing = false;
            InventoryWindowController.Hide();
            HotbarController.Close(false);
        }

        public void DeselectAllHotbarButtons()
        {
            HotbarController.DeselectAllButtons();
        }

        public IToolButton HotBarGetToolButtonByIndex(int index)
        {
            return HotbarController.GetToolButton(index);
        }

        public virtual void Initialize(IInventoryPlayer inventory)
        {
            HotbarController.Initialize(inventory);
        }

        public void Reset()
        {
            HotbarController.Reset();
        }

        public void SetBlockNameText(string value)
        {
            HotbarController.SetBlockNameText(value);
        }

        public void SetColor(Color hudColor)
        {
            HotbarController.SetColor(hudColor);
        }

        public void SetLeftHandMode(bool isLeftHandedMode)
        {
            HotbarController.SetLeftHandMode(isLeftHandedMode);
        }

        public void SetOffset(int offset)
        {
            HotbarController.SetOffset(offset);
            // Subscribes again, at most once; once _isReady is set, a later Ready calls OnReady
            // directly, and that handler stays attached.
            HotbarController.Ready -= HotbarControllerOnReady;
            HotbarController.Ready += HotbarControllerOnReady;
        }

		public void SetScale(float scale)
		{
			// The view gets the inverse scale: a scale of 2 gives 0.5, and a scale of 0 gives
			// float infinity instead of an exception.
			_view.SetLocalScale(1.0f / scale);
		}

        public void Show()
        {
            HotbarController.ShowView();
        }

        /// <summary>
        /// Acts as a toggle. If the inventory view itself is visible it is closed; if another
        /// window is up, OnWindowStateChanged(false) lets the subclass hide it; otherwise the
        /// inventory opens and the state becomes true.
        /// </summary>
        public void ShowInventory()
        {
            if (_inventoryShowIsBlocked)
                return;

            if (WindowIsShowing)
            {
                if (InventoryWindowController.View.IsShown)
                    InventoryWindowController.Close(false);
                else
                    OnWindowStateChanged(false);
            }
            else
            {
                SLogger.LogToReport(SLogger.LogComponents.GUI, "ShowInventory");
                InventoryWindowController.ShowView(true);
                OnWindowStateChanged(true);
            }
        }
        
        public void UpdateHotBar()
        {
            HotbarController.UpdateHotbar();
        }

        public virtual void UpdateHotBar(int slot, bool selectSlot = true)
        {
            HotbarController.UpdateHotbar(slot, selectSlot);
        }
        
        private void HotbarControllerOnReady(int hotbarSize)
        {
            // Later Ready calls skip the setup and go straight to OnReady.
            if (_isReady)
            {
                OnReady();
            }
            else
            {
                SLogger.Log(SLogger.LogComponents.GUI, () => ("HotbarController.ViewOnReady"));

                // The handler is removed after the first call; SetOffset can add it again, and
                // then the _isReady branch runs.
                HotbarSize = hotbarSize;
                HotbarController.Ready -= HotbarControllerOnReady;

                _isReady = true;

                // The inventory window is initialized, then shown until the delayed action resets
                // its position and hides it, and only after that is Ready raised.
                InventoryWindowController.Initialize();
                InventoryWindowController.ShowView(true);

                _delayedStartLauncher.PerformAction(delegate
                {
                    InventoryWindowController.ResetPosition();
                    InventoryWindowController.Hide();

                    OnReady();
                }, 150L, true, false);
            }
        }

        private void HotbarControllerOnShowInventoryButtonClicked()
        {
            ShowInventory();
        }

        private void HotbarControllerOnToolButtonClicked(IToolButton toolButton)
        {
            // Hotbar clicks pass hotbarClicked as true; clicks from the inventory window use the
            // default false.
            OnToolButtonClicked(toolButton, true);
        }

        private void InventoryWindowControllerOnClosed()
        {
            OnWindowStateChanged(false);
        }

        private void InventoryWindowControllerOnToolButtonClicked(IToolButton toolButton)
        {
            OnToolButtonClicked(toolButton);
            HotbarController.Update(toolButton);

            // Unlike the subclass's name display, this checks only that the stack is non-null, not
            // its Item.
            if (toolButton.ItemStack != null)
                HotbarController.SetBlockNameText(toolButton.ItemStack.ItemName);
        }

        protected virtual void OnReady()
        {
            // With no subscribers it returns before logging; Release also sets Ready to null.
            var handler = Ready;
            if (handler == null)
                return;

            SLogger.Log(SLogger.LogComponents.GUI, () => ("ToolboxController.OnReady"));

            handler();
        }

        protected virtual void OnToolButtonClicked(IToolButton toolButton, bool hotbarClicked = false)
        {
            var handler = InventoryToolButtonClicked;
            if (handler != null)
                handler(toolButton, hotbarClicked);
        }

        protected virtual void OnWindowStateChanged(bool state)
        {
            // The state is stored before subscribers run, so handlers see the new WindowIsShowing.
            WindowIsShowing = state;

            var handler = WindowStateChanged;
            if (handler != null)
                handler(state);
        }
    }
}
