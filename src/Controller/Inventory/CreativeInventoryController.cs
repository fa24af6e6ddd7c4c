/*
 * Creative-mode inventory holding one stack of every valid item and metadata variant; it reports
 * no empty slot and refuses every pickup. Init clears the inventory and walks the item categories
 * in enum order, skipping null, palette-excluded and invalid items and invalid metadata values,
 * and writes single-item stacks into consecutive main slots. The inventory argument is not read. A
 * saved hotbar is copied up to the hotbar length; otherwise hotbar position i points to main slot
 * i.
 */
using System;
using Planet.Enums;
using Planet.Model.Inventory;
using Planet.Model.Map.Item;
using UnityEngine;

namespace Planet.Controller.Inventory
{
	public class CreativeInventoryController : PlayerInventoryController
	{
		public CreativeInventoryController(IInventoryCreative inventoryCreative, IItemSet itemSet, IItemStackFactory itemStackFactory, float digSpeed)
		{
			_itemSet = itemSet;
			_itemStackFactory = itemStackFactory;
			Inventory = inventoryCreative;
			DefaultDigSpeed = digSpeed;
		}

		public override bool HasEmptySlot
		{
			get { return false; }
		}

		public override void Init(System.Collections.Generic.List<int> hotbar, ItemStack[] inventory = null)
		{
			{
				Inventory.ClearAll();

				int mainInventoryIndex = 0;
				// fills main inventory with _itemSet
				foreach (ItemCategory category in Enum.GetValues(typeof (ItemCategory)))
				{
					for (int j = 0; j < _itemSet.ItemsByCategories[category].Count; j++)
					{
						int itemId = _itemSet.ItemsByCategories[category][j];
						Item item = _itemSet[itemId];
						if (item == null)
						{
							continue;
						}
						if (item.DontAddToPalette)
						{
							continue;
						}
						if (!item.IsValid)
						{
							continue;
						}
						int metaCount = item.SubItemsCount;
						for (short metadataValue = 0; metadataValue < metaCount; metadataValue++)
						{
							if (!item.IsValidMetadata(metadataValue))
							{
								continue;
							}
							
							ItemStack itemStack = _itemStackFactory.CreateItemStack(item.Id, 1, metadataValue);

							// The index grows with every accepted variant, so the main inventory
							// must hold them all; an item with three sub-items whose metadata 1 is
							// invalid fills two slots.
							Inventory.MainInventory[mainInventoryIndex++] = itemStack;
						}
					}
				}
			}

			if (hotbar.Count > 0)
			{
				for (int i = 0; i < MathU.Min(Inventory.HotBar.Length, hotbar.Count); i++)
				{
					Inventory.HotBar[i] = hotbar[i];
				}
			}
			else
			for (int i = 0; i < Inventory.HotBar.Length; i++)
			{
				Inventory.HotBar[i] = i;
			}
			
		}

		public override bool CanPickupItemStack(ItemStack itemStack)
		{
			return false;
		}

		private readonly IItemSet _itemSet;
		private readonly IItemStackFactory _itemStackFactory;
	}
}
