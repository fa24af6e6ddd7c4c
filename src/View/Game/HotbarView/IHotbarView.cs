/*
 * Declares the hotbar view: it is initialized from the player inventory, which returns an int, and
 * is refreshed through three Update overloads. It reports Ready with an int, tool-button clicks
 * and long presses, and inventory-button clicks. It exposes a dead-area rectangle, a widget and
 * slot transforms, and takes an anchor, block-name text, colour, offset and left-hand mode.
 */
using System;
using Planet.Model.Inventory;
using Planet.Tools.NGUIExtensions;
using Planet.View.Shared.ToolButton;
using UnityEngine;
using Uniject;

namespace Planet.View.Game.HotbarView
{
	public interface IHotbarView : IView
	{
		event Action<int> Ready;

		event Action ShowInventoryButtonClicked;

		event Action<IToolButton> ToolButtonClicked;

		event Action<IToolButton> ToolButtonLongPress;

		Rect DeadArea { get; }

		Transform InventoryButton { get; }

		UIWidget Widget { get; }

		void CalculateSize();

		void DeselectButton(IToolButton button);

		void DeselectAll();

		IToolButton GetToolButton(int index);

		ITransform GetWorkbenchSlotTransform(int index);

		int Initialize(IInventoryPlayer inventory);

		void Reset();

		void SetAnchor(AnchorAdvanced anchor, Transform blockNameLabelParent);

		void SetBlockNameText(string value);

		void SetColor(Color color);

		void SetLeftHandMode(bool isLeftHandMode);

		void SetOffset(int offset);

		void Update(IInventoryPlayer inventory, IToolButton selectedToolButton);

		/// <summary>
		/// With this overload the given slot is selected unless selectSlot is false.
		/// </summary>
		void Update(IInventoryPlayer inventory, int slot, bool selectSlot = true);

		void Update(IInventoryPlayer inventory);
	}
}
