/*
 * Shared inventory logic where the hotbar maps each hotbar position to a main-inventory slot
 * index, CurrentHotBarSlot selects a position, and CurrentItem reads the stack through both
 * lookups. Slot numbers below MaxInventorySize address the main inventory and higher ones the
 * armor inventory, offset by MaxInventorySize. Subclasses set Inventory and supply Init plus the
 * empty-slot and pickup rules; dig time defaults to the fixed DefaultDigSpeed. Changes made by
 * SetCurrentInventorySlot are reported through HotbarChanged, which keeps only its last
 * subscriber.
 */
using System;
using System.Collections.Generic;
using Planet.Model.Inventory;
using Planet.Model.Map.Block;
using Planet.Model.Map.Item;
using Planet.Tools;
using Uniject.Interface;

namespace Planet.Controller.Inventory
{
	public abstract class PlayerInventoryController : IPlayerInventoryController
	{
		protected PlayerInventoryController()
		{
			DefaultDigSpeed = 2.2f;
		}

		/// <summary>
		/// Adding a handler discards the ones already attached, so only one subscriber is notified.
		/// </summary>
		public event Action<int[]> HotbarChanged
		{
			add
			{
				_hotbarChanged = null;
				_hotbarChanged += value;
			}
			remove
			{
				_hotbarChanged -= value;
			}
		}

		public int CurrentHotBarSlot { get; private set; }

		public int CurrentInventorySlot
		{
			get
			{
				// Throws when the selected position lies outside the hotbar; CurrentItem can still
				// be null when the mapped slot is empty.
				if (CurrentHotBarSlot < Inventory.HotBar.Length && CurrentHotBarSlot >= 0)
				{
					return Inventory.HotBar[CurrentHotBarSlot];
				}

				throw new ArgumentOutOfRangeException("CurrentHotBarSlot: " + CurrentHotBarSlot);
			}
		}

		public ItemStack CurrentItem
		{
			get
			{
				return Inventory.MainInventory[CurrentInventorySlot];
			}
		}

		public IInventoryPlayer Inventory { get; protected set; }
		public abstract bool HasEmptySlot { get; }

		public bool CanPutToInventory(ItemStack itemStack)
		{
			// True when any of the first MaxInventorySize main slots is empty, or a stack with the
			// same id and damage has room for the whole incoming stack.
			return FirstEmptyStackIndex != -1 || GetFirstAvailableStackIndex(itemStack) != -1;
		}

		public abstract bool CanPickupItemStack(ItemStack itemStack);

		public int FirstAvailableStackIndex(ItemStack itemStack)
		{
			// Merging into an existing stack is preferred over an empty slot; -1 means neither
			// exists.
			int index = GetFirstAvailableStackIndex(itemStack);
			if (index == -1)
			{
				index = FirstEmptyStackIndex;
			}
			return index;
		}

		public virtual float GetCurrentToolDigTime(Block block, float baseDigSpeed)
		{
			return DefaultDigSpeed;
		}

		public int GetItemCount(short id, short itemDamage = 0, bool checkMetadata = true)
		{
			var itemCount = GetMainInventoryItemCount(id, itemDamage, checkMetadata);
			itemCount += GetInventoryItemCount(Inventory.ArmorInventory, id, itemDamage, checkMetadata);

			return itemCount;
		}

		public int GetMainInventoryItemCount(short id, short itemDamage = 0, bool checkMetadata = true)
		{
			return GetInventoryItemCount(Inventory.MainInventory, id, itemDamage, checkMetadata);
		}

		public abstract void Init(List<int> hotbar, ItemStack[] inventory = null);

		public bool IsArmorSlot(int slot)
		{
			return slot >= Inventory.MaxInventorySize;
		}

		
		/// <summary>
		/// Updates CurrentHotBarSlot and the HotBar array in inventory
		/// </summary>
		public void SetCurrentInventorySlot(int value, bool hotbarClicked)
		{
			// If value is not on the hotbar, the current position is pointed at it. If it sits at
			// another position i, a non-hotbar selection swaps the two entries and keeps the
			// current position, while a hotbar click moves the selection to i. For hotbar [0,1,2],
			// current position 0 and value 2 not clicked, the hotbar becomes [2,1,0]. Selecting
			// what the current position already holds changes nothing and raises no event.
			bool hotbarChanged = false;
			int i = -1;

			for (int j = 0; j < Inventory.HotBar.Length; j++)
			{
				if (Inventory.HotBar[j] == value)
				{
					i = j;
					break;
				}
			}

			if (i == -1)
			{
			    Inventory.HotBar[CurrentHotBarSlot] = value;
				hotbarChanged = true;
			}
			else if (CurrentHotBarSlot != i)
			{
				if (!hotbarClicked)
				{
					SwapHotBarItems(CurrentHotBarSlot, i, value);
				}
				else
				{
					Inventory.HotBar[i] = value;
					CurrentHotBarSlot = i;
				}
				hotbarChanged = true;
			}

			if (hotbarChanged)
			{
				OnHotbarChanged(Inventory.HotBar);
			}
		}

		public void UpdateInventorySlot(ItemStack itemStack, int slot)
		{
			// With MaxInventorySize 36, slot 37 writes armor entry 1; listeners are notified with
			// the original slot number.
			if (slot >= Inventory.MaxInventorySize)
			{
				Inventory.ArmorInventory[slot - Inventory.MaxInventorySize] = itemStack;
			}
			else
			{
				Inventory.MainInventory[slot] = itemStack;
			}
			Inventory.NotifyInventorySlotChanged(slot, itemStack);
		}

		public void UpdatePrivateChestSlot(ItemStack itemStack, int slot)
		{
			// The private chest uses indexes 0 to 26; 27 and up are logged and dropped.
			if (slot >= 27)
			{
				SLogger.LogError(string.Format("Slot with index {0} was outside the bounds of the PrivateChestInventory", slot));
				return;
			}
			Inventory.PrivateChestInventory[slot] = itemStack;
		}

		protected float DefaultDigSpeed { get; set; }

		protected virtual float GetCurrentToolDigModifier(Block block)
		{
			return 1f;
		}

		private int FirstEmptyStackIndex
		{
			get
			{
				// Only the first MaxInventorySize main slots are searched for an empty one.
				for (int i = 0; i < Inventory.MaxInventorySize; i++)
				{
					if (Inventory.MainInventory[i] == null)
					{
						return i;
					}
				}
				return -1;
			}
		}

		private int GetFirstAvailableStackIndex(ItemStack itemStack)
		{
			for (int i = 0; i < Inventory.MainInventory.Length; i++)
			{
				ItemStack itemstack = Inventory.MainInventory[i];
				// A match needs the same id, a stackable existing stack, equal damage and a
				// combined size within the incoming stack's maximum.
				if (itemstack != null && itemstack.Item.Id == itemStack.Item.Id && itemstack.IsStackable && itemstack.StackSize + itemStack.StackSize <= itemStack.MaxStackSize &&
					itemstack.ItemDamage == itemStack.ItemDamage)
				{
					return i;
				}
			}
			return -1;
		}

		private static int GetInventoryItemCount(ItemStack[] inventory, short id, short itemDamage = 0, bool checkMetadata = true)
		{
			int count = 0;

			for (int x = 0; x < inventory.Length; x++)
			{
				var item = inventory[x];
				if (item != null && item.Item != null && item.Item.Id == id)
				{
					// Items with subtypes count only when the damage matches, unless checkMetadata
					// is false; items without subtypes always count. An item with subtypes and
					// damage 2 is skipped for a query with damage 0, but counted when
					// checkMetadata is false.
					if ((item.ItemDamage == itemDamage && item.HasSubtypes) || !(item.HasSubtypes && checkMetadata))
					{
						count += item.StackSize;
					}
				}
			}

			return count;
		}

		private void OnHotbarChanged(int[] hotBar)
		{
			if (_hotbarChanged != null)
			{
				_hotbarChanged(hotBar);
			}
		}

		private void SwapHotBarItems(int currentHotBarSlot, int index, int value)
		{
			int backup = Inventory.HotBar[currentHotBarSlot];
			Inventory.HotBar[currentHotBarSlot] = value;
			Inventory.HotBar[index] = backup;
		}

		#region Event declarations

		private Action<int[]> _hotbarChanged;

		#endregion

		#region Interface implementations

		public IList<IReleasable> Release()
		{
			// Clears the inventory and the hotbar subscriber, and returns null rather than a list.
			Inventory.ClearAll();
			_hotbarChanged = null;

			return null;
		}

		#endregion
	}
}
