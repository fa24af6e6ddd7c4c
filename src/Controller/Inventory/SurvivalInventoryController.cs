/*
 * Survival inventory that loads saved contents, fills a short hotbar, removes stacks by quantity
 * and derives dig time from block hardness and the held item. Dig time is hardness times a
 * modifier times the base speed; the modifier starts at 1, is multiplied by 3.33 when the block
 * needs a tool the held item cannot harvest with, and is divided by the held item's strength
 * against the block. Pickup is allowed when a main slot is empty or a matching stack has room.
 */
using System;
using Planet.Controller.Inventory;
using Planet.Model.Inventory;
using Planet.Model.Map.Block;
using Planet.Model.Map.Item;
using UnityEngine;

namespace Planet.Controller.Inventory
{
	public class SurvivalInventoryController : PlayerInventoryController
	{
		public SurvivalInventoryController(IInventorySurvival inventorySurvival)
		{
			Inventory = inventorySurvival;
		}

		public override float GetCurrentToolDigTime(Block block, float baseDigSpeed)
		{
			return block != null ? block.BlockHardness * GetCurrentToolDigModifier(block) * baseDigSpeed : baseDigSpeed;
		}

		public override void Init(System.Collections.Generic.List<int> hotbar, ItemStack[] inventory = null)
		{
			Inventory.ClearAll();

			// Saved entries at or past MaxInventorySize go to the armor inventory at the offset
			// index.
			if (inventory != null)
			{
				for (int i = 0; i < inventory.Length; i++)
				{
					if (i >= Inventory.MaxInventorySize)
					{
						Inventory.ArmorInventory[i - Inventory.MaxInventorySize] = inventory[i];
					}
					else
					{
						Inventory.MainInventory[i] = inventory[i];
					}
				}
			}


			if (hotbar.Count > 0)
			{
				int hotbarWidth = MathU.Min(Inventory.HotBar.Length, hotbar.Count);
				for (int i = 0; i < hotbarWidth; i++)
				{
					Inventory.HotBar[i] = hotbar[i];
				}

				// Remaining hotbar positions get the lowest main slot indexes not already listed;
				// a four-wide hotbar saved as [2,0] becomes [2,0,1,3].
				if (hotbar.Count < Inventory.HotBar.Length)
				{
					for (int i = 0; i < Inventory.MainInventory.Length && hotbarWidth< Inventory.HotBar.Length; i++)
					{
						if (!hotbar.Contains(i))
						{
							Inventory.HotBar[hotbarWidth++] = i;
						}
					}
				}
			}
			else
			for (int i = 0; i < Inventory.HotBar.Length; i++)
			{
				Inventory.HotBar[i] = i;
			}
		}

		
		public void RemoveItemStackFromInventory(ItemStack itemStack, bool checkMetadata = true)
		{
			if (itemStack == null)
			{
				return;
			}
			// The loop drains matching slots in order and writes the still-missing amount back
			// into itemStack. Removing 10 from slots holding 6 and then 8 empties the first,
			// leaves 4 to take, and cuts the second to 4. If matches run out, the method returns
			// with the leftover count in itemStack.
			do
			{
				int index = GetFirstStackIndex(itemStack, checkMetadata);
				if (index == -1)
				{
					return;
				}
				byte num = itemStack.StackSize;
				ItemStack itemStackAtIndex = Inventory.MainInventory[index];
				if (num >= itemStackAtIndex.StackSize)
				{
					num -= itemStackAtIndex.StackSize;
					Inventory.MainInventory[index] = null;
					itemStack.SetStackSize(num);
					continue;
				}

				num = (byte)(itemStackAtIndex.StackSize - num);
				itemStackAtIndex.SetStackSize(num);
				itemStack.SetStackSize(0);
			} while (itemStack.StackSize > 0);
		}

		protected override float GetCurrentToolDigModifier(Block block)
		{
			float digModifier = 1f;
			if (!CanHarvestBlock(block))
			{
				digModifier *= 3.33f;
			}
			// With hardness 2, base 1 and a harvesting item of strength 4, dig time is 2 × 0.25 ×
			// 1 = 0.5; with no item on a block needing a tool it is 2 × 3.33 = 6.66.
			digModifier /= (CurrentItem != null ? CurrentItem.GetStrVsBlock(block) : 1f);
			return digModifier;
		}

		private bool CanHarvestBlock(Block block)
		{
			// Blocks whose material needs no tool can be harvested with anything, even an empty
			// hand.
			if (!block.Material.RequiresTool)
			{
				return true;
			}
			return CurrentItem != null && CurrentItem.CanHarvestBlock(block);
		}

		private int GetFirstStackIndex(ItemStack itemStack, bool checkMetadata = true)
		{
			for (int i = 0; i < Inventory.MainInventory.Length; i++)
			{
				ItemStack itemstack = Inventory.MainInventory[i];
				if (itemstack != null && itemstack.IsItemEqual(itemStack, checkMetadata))
				{
					return i;
				}
			}
			return -1;
		}

		private bool CanBeStackedInOccupiedSlot(ItemStack itemStack)
		{
			for (int i = 0; i < Inventory.MainInventory.Length; i++)
			{
				ItemStack itemstack = Inventory[i];
				// Damageable stacks only merge when the incoming damage is 0, and the combined
				// size must fit the existing stack's maximum.
				if (itemstack != null && itemstack.Item.Id == itemStack.Item.Id && itemstack.ItemDamage == itemStack.ItemDamage &&
					(!itemstack.IsItemStackDamageable || itemStack.ItemDamage == 0) && itemstack.IsStackable && itemstack.StackSize + itemStack.StackSize <= itemstack.MaxStackSize)
				{
					return true;
				}
			}
			return false;
		}

		public override bool HasEmptySlot
		{
			get
			{
				for (int i = 0; i < Inventory.MainInventory.Length; i++)
				{
					if (Inventory[i] == null)
					{
						return true;
					}
				}
				return false;
			}
		}

		public override bool CanPickupItemStack(ItemStack itemStack)
		{
			return HasEmptySlot || CanBeStackedInOccupiedSlot(itemStack);
		}
	}
}
