/*
 * Declares the armor window, which is initialized with a maximum inventory size and a skin
 * texture. It reports icon clicks and interface initialization. Armor is set per slot or cleared
 * per ArmorType, and the player model can be shown, hidden or have its renderer toggled.
 */
using System;
using Planet.Enums;
using Planet.Model.Inventory;
using Planet.Model.Map.Item;
using Planet.View.Shared.ToolButton;
using UnityEngine;

namespace Planet.View.Game.Toolbox.ArmorWindow
{
	public interface IArmorWindowView : IPaletteToolboxWindowViewBase
	{
		event Action<IToolButton> IconClicked;
		event Action InterfaceInitialized;
		void ClearArmorIcon(ArmorType armorType);
		void Initialize(int maxInventorySize, Texture texture);
		/// <summary>
		/// Refresh receives the current item, the armor item stacks and the inventory armor slots
		/// together.
		/// </summary>
		void Refresh(ItemStack currentItem, ItemStack[] armorContents, InventorySlot[] inventoryArmorContents);
		void SetArmor(ItemStack itemStack, int slot);
		void SetItemGameObject(ItemStack currentItem);
		void UpdatePlayerSkin(Texture texture);

		void EnablePlayerRenderer(bool state);

		void ShowPlayerModel();
		void HidePlayerModel();
	}
}
