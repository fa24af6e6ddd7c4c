using System;
using System.Collections.Generic;
using Planet.Model.Inventory;
using Planet.Model.Map.Item;
using Planet.Tools.Extensions;
using Planet.View.Factory;
using Planet.View.Shared.ToolButton;
using Uniject;
using Uniject.Impl;
using UnityEngine;

namespace Planet.View.Shared.Palette
{
    /// <summary>
    /// Scrolled grid of tool buttons for inventory slots. Buttons are made once; Refresh shows a
    /// list of slots in them in order and empties the rest. A press on a button of a changeable
    /// inventory reports, when it ends, how far it went towards a long press: the share of the
    /// stack to move; a long press reports the whole stack once, when it is reached.
    /// </summary>
    public class Palette : TestableComponent
    {
        private const string ButtonNamePrefix = "Slot";

        [Specify("Panel")]
        private UIWidget _panel;

        [Specify("Panel")]
        private UIScrollView _scrollView;

        [Specify("Panel/Grid")]
        private GameObject _grid;

        [Specify("ScrollBar")]
        private UIWidget _scrollBar;

        private readonly List<IToolButton> _buttons = new List<IToolButton>();
        private IToolButtonFactory _toolButtonFactory;
        private ITransform _gridTransform;
        private bool _changeable;
        private IToolButton _longPressedButton;

        public Palette(TestableGameObject obj) : base(obj)
        {
            CellSize = 64f;
            _gridTransform = new UnityTransform(_grid);
        }

        public event Action<IToolButton, float> ToolButtonPressed;
        public event Action<IToolButton> ToolButtonClicked;
        public event Action<IToolButton> ToolButtonLongPressed;

        /// <summary>
        /// Side of a square cell of the grid.
        /// </summary>
        public float CellSize { get; set; }

        public int ItemsCount
        {
            get { return _buttons.Count; }
        }

        /// <summary>
        /// The clipped area the buttons scroll in.
        /// </summary>
        public UIWidget Panel
        {
            get { return _panel; }
        }

        /// <summary>
        /// Width the scroll bar takes beside the grid.
        /// </summary>
        public float ScrollBarsXScale
        {
            get { return _scrollBar.width; }
        }

        public void SetToolButtonFactory(IToolButtonFactory toolButtonFactory)
        {
            _toolButtonFactory = toolButtonFactory;
        }

        /// <summary>
        /// Makes a button for each slot; an empty entry gets an empty slot of its position. Only
        /// buttons of a changeable inventory report held presses.
        /// </summary>
        public void AddButtons(IList<InventorySlot> inventorySlots, bool changeable)
        {
            _changeable = changeable;
            for (int i = 0; i < inventorySlots.Count; i++)
            {
                InventorySlot slot = inventorySlots[i] ?? new InventorySlot(_buttons.Count);
                var button = _toolButtonFactory.CreateToolButton<IToolButton>(_gridTransform, ButtonNamePrefix + _buttons.Count, slot,
                    _scrollView, 0, 1, changeable);
                button.Clicked += ButtonOnClicked;
                button.LongPress += ButtonOnLongPress;
                button.Pressed += ButtonOnPressed;
                _buttons.Add(button);
            }
        }

        /// <summary>
        /// Lays the buttons out countInRow to a row, top left first.
        /// </summary>
        public void Initialize(int countInRow)
        {
            countInRow = Mathf.Max(1, countInRow);
            for (int i = 0; i < _buttons.Count; i++)
            {
                int column = i % countInRow;
                int row = i / countInRow;
                IToolButton button = _buttons[i];
                button.Scale = new Vector2(CellSize, CellSize);
                button.SetLocalPosition(new Vector3((column + 0.5f) * CellSize, -(row + 0.5f) * CellSize, 0f));
            }
            ResetPosition();
        }

        /// <summary>
        /// Shows the slots in the buttons in order; buttons past the list are emptied.
        /// </summary>
        public void Refresh(IList<InventorySlot> inventorySlots)
        {
            for (int i = 0; i < _buttons.Count; i++)
            {
                IToolButton button = _buttons[i];
                if (inventorySlots != null && i < inventorySlots.Count && inventorySlots[i] != null)
                {
                    _toolButtonFactory.UpdateToolButton(button, ButtonNamePrefix + i, inventorySlots[i], 1, _changeable);
                }
                else
                {
                    button.Clear();
                }
            }
        }

        /// <summary>
        /// Shows the stack in the button of the given slot, or empties it.
        /// </summary>
        public void UpdateSlot(ItemStack itemStack, int slot)
        {
            IToolButton button = GetButtonBySlotIndex(slot);
            if (button == null)
            {
                return;
            }
            if (itemStack == null)
            {
                button.Clear();
            }
            else
            {
                button.Reinitialize(itemStack);
            }
        }

        /// <summary>
        /// The button showing the inventory slot of that index, or null.
        /// </summary>
        public IToolButton GetButtonBySlotIndex(int index)
        {
            foreach (IToolButton button in _buttons)
            {
                if (button.Index == index)
                {
                    return button;
                }
            }
            return null;
        }

        public void ResetPosition()
        {
            _scrollView.ResetPosition();
        }

        private void ButtonOnClicked(IToolButton button)
        {
            if (ToolButtonClicked != null)
            {
                ToolButtonClicked(button);
            }
        }

        private void ButtonOnLongPress(IToolButton button)
        {
            _longPressedButton = button;
            if (ToolButtonLongPressed != null)
            {
                ToolButtonLongPressed(button);
            }
        }

        private void ButtonOnPressed(IToolButton button, float progress)
        {
            // The button reports a long press again when it is let go; by then the stack has moved,
            // and a list shown anew may hold another item in this button.
            if (button == _longPressedButton)
            {
                _longPressedButton = null;
                return;
            }
            // An empty slot has nothing to move.
            if (button.ItemStack == null || button.ItemStack.Item == null)
            {
                return;
            }
            if (ToolButtonPressed != null)
            {
                ToolButtonPressed(button, Mathf.Clamp01(progress));
            }
        }
    }
}
