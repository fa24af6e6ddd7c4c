/*
 * Wraps a player inventory controller, giving access to its main, armor and hot bar arrays and
 * adding stacking, armor, harvest and NBT save/load logic over them. It keeps no arrays of its
 * own: every read and write goes through the arrays that InventoryController.Inventory returns.
 * Adding items first tops up a matching partial stack and then uses the first empty slot,
 * repeating until the source stack is used up. Hot bar values are indices into MainInventory.
 * Saving writes main slots by their index and armor slots offset by 100, so ReadFromNbtFile can
 * put each compound back in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LibNbt.Tags;
using Planet.Controller.Inventory;
using Planet.Model.Map.Item;
using Planet.Model.Map.Item.Data;
using Planet.Service.Singleplayer.Components;
using UnityEngine;
using Uniject;
using Uniject.Interface;

namespace Planet.Model.Singleplayer.Inventory
{
	public class SingleplayerInventory : ISingleplayerInventory, IComponent, IReleasable
	{
		/// <summary>
		/// Used only to build the blank stack saved for an empty hot bar target and the stacks
		/// rebuilt while loading.
		/// </summary>
		private readonly IItemStackFactory _itemStackFactory;

		private readonly IPlayerInventoryController _playerInventoryController;

		public SingleplayerInventory(IItemStackFactory itemStackFactory, IGenericFactory<IPlayerInventoryController> inventoryControllerFactory, string type)
		{
			_itemStackFactory = itemStackFactory;
			// The controller is created once from the type string and kept for the object's life;
			// every inventory property below reads through it.
			_playerInventoryController = inventoryControllerFactory.Create(type);
		}

		public ItemStack[] MainInventory
		{
			get
			{
				return InventoryController.Inventory.MainInventory;
			}
		}

		public int CurrentInventorySlot
		{
			get
			{
				return InventoryController.CurrentInventorySlot;
			}
			set
			{
				InventoryController.SetCurrentInventorySlot(value, false);
			}
		}

		public ItemStack[] ArmorInventory
		{
			get
			{
				return InventoryController.Inventory.ArmorInventory;
			}
		}

		public int[] HotBar
		{
			get
			{
				return InventoryController.Inventory.HotBar;
			}
		}

		public IPlayerInventoryController InventoryController
		{
			get { return _playerInventoryController; }
		}

		/// <summary>
		/// Indexes MainInventory only; armor slots are reached through ArmorInventory.
		/// </summary>
		public ItemStack this[int index]
		{
			get
			{
				return MainInventory[index];
			}
			set
			{
				MainInventory[index] = value;
			}
		}

		/// <summary>
		/// Empties the main and armor slots and resets the hot bar so that entry k points at main
		/// slot k, e.g. entry 0 → slot 0, entry 3 → slot 3.
		/// </summary>
		public void Clear()
		{
			for (int i = 0; i < this.MainInventory.Length; i++)
			{
				this.MainInventory[i] = null;
			}
			for (int j = 0; j < this.ArmorInventory.Length; j++)
			{
				this.ArmorInventory[j] = null;
			}
			for (int k = 0; k < this.HotBar.Length; k++)
			{
				this.HotBar[k] = k;
			}
		}
		
		public void DamageArmor(int damage)
		{
			// Armor takes a quarter of the damage, rounded down by integer division, but never
			// less than 1: 10 → 2, 3 → 0 → 1.
			damage = Mathf.Max(1, damage / 4);
			for (int i = 0; i < this.ArmorInventory.Length; i++)
			{
				// Empty slots and items that are not ItemArmor are skipped.
				if (this.ArmorInventory[i] != null && this.ArmorInventory[i].Item is ItemArmor)
				{
					this.ArmorInventory[i].DamageItem((short)damage);
					// A piece that DamageItem marks NeedToRemove is taken out of its slot.
					if (this.ArmorInventory[i].NeedToRemove)
					{
						this.ArmorInventory[i] = null;
					}
				}
			}
		}

		/// <summary>
		/// Sums DamageReduceAmount over the armor slots that hold an ItemArmor; empty or non-armor
		/// slots add nothing, so no armor gives 0.
		/// </summary>
		public int TotalArmorValue
		{
			get
			{
				int num = 0;
				for (int i = 0; i < this.ArmorInventory.Length; i++)
				{
					if (this.ArmorInventory[i] != null && this.ArmorInventory[i].Item is ItemArmor)
					{
						num += (this.ArmorInventory[i].Item as ItemArmor).DamageReduceAmount;
					}
				}
				return num;
			}
		}

		/// <summary>
		/// This method and FirstAvailableStackIndex hand the work to the controller, viewed as a
		/// SurvivalInventoryController.
		/// </summary>
		public void RemoveItemStackFromInventory(ItemStack itemStack, bool checkMetadata = true)
		{
			(_playerInventoryController as SurvivalInventoryController).RemoveItemStackFromInventory(itemStack, checkMetadata);
		}

		public int FirstAvailableStackIndex(ItemStack itemStack)
		{
			return (_playerInventoryController as SurvivalInventoryController).FirstAvailableStackIndex(itemStack);
		}

		/// <summary>
		/// Returns null for a null stack, or as soon as neither a matching nor an empty slot is
		/// left; stacks placed before that stay placed and itemStack keeps only the remainder.
		/// Otherwise it returns each slot index used, in order.
		/// </summary>
		public List<int> AddItemStackToInventory(ItemStack itemStack)
		{
			List<int> list = new List<int>();
			
			if (itemStack == null)
			{
				return null;
			}
			// b is the number of items still needing a slot; it is reloaded from itemStack after
			// each step.
			byte b = itemStack.StackSize;
			do
			{
				// A partial stack of the same item is preferred; an empty slot is used only when
				// no such stack exists.
				int num = GetFirstAvailableStackIndex(itemStack);
				if (num == -1)
				{
					num = FirstEmptyStackIndex;
				}
				if (num == -1)
				{
					return null;
				}
				list.Add(num);
				ItemStack itemStack2 = MainInventory[num];
				byte b2;
				if (itemStack2 == null)
				{
					// An empty slot receives a clone holding every remaining item, and that slot
					// is then offered to the hot bar.
					ItemStack itemStack3 = itemStack.Clone();
					itemStack3.SetStackSize(b);
					MainInventory[num] = itemStack3;
					b2 = b;
					AddInventorySlotToHotBar(num);
				}
				else
				{
					// The return value is taken as the number of items the existing stack absorbed
					// and is removed from itemStack below.
					b2 = itemStack2.IncreaseItemCount(b);
				}
				// Example: with 40 items, if a partial stack absorbs 10, b2 is 10, itemStack drops
				// to 30 and the loop looks for another slot.
				itemStack.DecreaseItemCount(b2);
				b = itemStack.StackSize;
			}
			while (b > 0);
			return list;
		}

		/// <summary>
		/// Does nothing if a hot bar entry already points at slot. Otherwise it repoints the first
		/// entry whose target main slot is empty; if every target holds a stack, the hot bar stays
		/// unchanged.
		/// </summary>
		private void AddInventorySlotToHotBar(int slot)
		{
			bool flag = false;
			for (int i = 0; i < HotBar.Length; i++)
			{
				if (HotBar[i] == slot)
				{
					flag = true;
					break;
				}
			}
			if (flag)
			{
				return;
			}
			for (int i = 0; i < HotBar.Length; i++)
			{
				// Each HotBar value is used directly as a MainInventory index.
				if (MainInventory[HotBar[i]] == null)
				{
					HotBar[i] = slot;
					break;
				}
			}
		}

		/// <summary>
		/// Null when the selected slot is empty.
		/// </summary>
		public ItemStack CurrentItem
		{
			get
			{
				return MainInventory[CurrentInventorySlot];
			}
		}
		
		/// <summary>
		/// A block whose material needs no tool can always be harvested. Otherwise the selected
		/// stack must report that it can harvest the block and must have a strength against it
		/// above 1, so a strength of exactly 1 fails.
		/// </summary>
		public bool CanHarvestBlock(Planet.Model.Map.Block.Block block)
		{
			if (!block.Material.RequiresTool)
			{
				return true;
			}
			if (CurrentItem == null)
			{
				return false;
			}
			ItemStack itemStack = MainInventory[this.CurrentInventorySlot];
			return itemStack != null && itemStack.CanHarvestBlock(block) && itemStack.GetStrVsBlock(block) > 1f;
		}

		/// <summary>
		/// Uses the same slot choice as AddItemStackToInventory but leaves the hot bar alone. When
		/// no slot is left it stops without error and returns the indices filled so far. itemStack
		/// is reduced by each amount placed.
		/// </summary>
		public List<int> AddItemStack(ItemStack itemStack, byte count)
		{
			List<int> list = new List<int>();
			
			do
			{
				int num = GetAvailableIndex(itemStack);
				if (num == -1)
				{
					break;
				}
				list.Add(num);
				ItemStack itemStack2 = MainInventory[num];
				byte b;
				if (itemStack2 == null)
				{
					ItemStack itemStack3 = itemStack.Clone();
					itemStack3.SetStackSize(count);
					this[num] = itemStack3;
					b = count;
				}
				else
				{
					b = itemStack2.IncreaseItemCount(count);
				}
				itemStack.DecreaseItemCount(b);
				// Unlike AddItemStackToInventory, the loop runs on the count argument rather than
				// on itemStack's own size.
				count -= b;
			}
			while (count > 0);
			return list;
		}

		/// <summary>
		/// A slot matches when its stack has the same item id and damage, is stackable and is below
		/// MaxStackSize. For a damageable stack the incoming damage must also be 0. Returns -1 when
		/// no slot matches.
		/// </summary>
		private int GetFirstAvailableStackIndex(ItemStack itemStack)
		{
			for (int i = 0; i < MainInventory.Length; i++)
			{
				ItemStack itemStack2 = this[i];
				if (itemStack2 != null && itemStack2.Item.Id == itemStack.Item.Id && itemStack2.ItemDamage == itemStack.ItemDamage && (!itemStack2.IsItemStackDamageable || itemStack.ItemDamage == 0) && itemStack2.IsStackable && (int)itemStack2.StackSize < itemStack2.MaxStackSize)
				{
					return i;
				}
			}
			return -1;
		}
		
		/// <summary>
		/// Returns -1 when every main slot is filled.
		/// </summary>
		public int FirstEmptyStackIndex
		{
			get
			{
				for (int i = 0; i < MainInventory.Length; i++)
				{
					if (this[i] == null)
					{
						return i;
					}
				}
				return -1;
			}
		}

		private int GetAvailableIndex(ItemStack itemStack)
		{
			int firstAvailableStackIndex = GetFirstAvailableStackIndex(itemStack);
			return (firstAvailableStackIndex == -1) ? FirstEmptyStackIndex : firstAvailableStackIndex;
		}

		/// <summary>
		/// Appends one compound for each main slot that holds a stack or is a hot bar target, then
		/// one for each filled armor slot, and returns the same list it was given.
		/// </summary>
		public List<NbtTag> WriteToNbtFile(List<NbtTag> nbtList)
		{
			for (int i = 0; i < _playerInventoryController.Inventory.MainInventory.Length; i++)
			{
				if (_playerInventoryController.Inventory.MainInventory[i] != null || _playerInventoryController.Inventory.HotBar.Contains(i))
				{
					NbtCompound nbtCompound = new NbtCompound();
					nbtCompound.Tags.Add(new NbtByte("Slot", (byte)i));
					for (int j = 0; j < _playerInventoryController.Inventory.HotBar.Length; j++)
					{
						if (_playerInventoryController.Inventory.HotBar[j] == i)
						{
							// Only the first hot bar entry pointing at this slot is written; any
							// later entry with the same target is not saved.
							nbtCompound.Tags.Add(new NbtByte("HotkeySlot", (byte)j));
							break;
						}
					}
					if (_playerInventoryController.Inventory.MainInventory[i] != null)
					{
						_playerInventoryController.Inventory.MainInventory[i].WriteToNbtFile(nbtCompound);
					}
					else
					{
						// The blank stack gives the HotkeySlot tag a full compound to sit in when
						// the slot itself is empty.
						ItemStack itemStack = _itemStackFactory.CreateItemStack(0, 0, 0, 0);
						itemStack.WriteToNbtFile(nbtCompound);
					}
					nbtList.Add(nbtCompound);
				}
			}
			for (int k = 0; k < _playerInventoryController.Inventory.ArmorInventory.Length; k++)
			{
				if (_playerInventoryController.Inventory.ArmorInventory[k] != null)
				{
					NbtCompound nbtCompound2 = new NbtCompound();
					// Armor slot k is saved as Slot k + 100, e.g. armor slot 2 → 102, which keeps
					// it apart from the main slot numbers.
					nbtCompound2.Tags.Add(new NbtByte("Slot", (byte)(k + 100)));
					_playerInventoryController.Inventory.ArmorInventory[k].WriteToNbtFile(nbtCompound2);
					nbtList.Add(nbtCompound2);
				}
			}
			return nbtList;
		}
		
		/// <summary>
		/// The selected slot must hold a stack. Once DecreaseItemCount marks it NeedToRemove, the
		/// slot is cleared.
		/// </summary>
		public void DecreaseCurrentItemCount(byte size = 1)
		{
			this[CurrentInventorySlot].DecreaseItemCount(size);
			if (this[CurrentInventorySlot].NeedToRemove)
			{
				this[CurrentInventorySlot] = null;
			}
		}

		/// <summary>
		/// Everything is cleared through the controller first, so any slot absent from the list
		/// ends up empty. Each compound must carry Slot, Id, Count and Damage; RGB and HotkeySlot
		/// are optional, and RGB defaults to 0.
		/// </summary>
		public void ReadFromNbtFile(NbtList inventoryNbtCompound)
		{
			InventoryController.Inventory.ClearAll();
			for (int i = 0; i < inventoryNbtCompound.Tags.Count; i++)
			{
				NbtCompound nbtCompound = inventoryNbtCompound[i].Query<NbtCompound>(string.Empty);
				byte val = nbtCompound.Get<NbtByte>("Slot").Value;
				short val2 = nbtCompound.Get<NbtShort>("Id").Value;
				byte val3 = nbtCompound.Get<NbtByte>("Count").Value;
				short val4 = nbtCompound.Get<NbtShort>("Damage").Value;
				int rgb = 0;
				if (nbtCompound.Tags.Exists((NbtTag t) => t.Query<NbtInt>("/RGB") != null))
				{
					rgb = nbtCompound.Get<NbtInt>("RGB").Value;
				}
				if (nbtCompound.Tags.Exists((NbtTag t) => t.Query<NbtByte>("/HotkeySlot") != null))
				{
					byte value = nbtCompound.Get<NbtByte>("HotkeySlot").Value;
					// A HotkeySlot at or past the hot bar's length is ignored.
					if (value < this.HotBar.Length)
					{
						this.HotBar[(int)value] = (int)val;
					}
				}
				ItemStack itemStack = this._itemStackFactory.CreateItemStack((int)val2, val3, val4, rgb);
				// Any Slot at or past MainInventory's length is read as armor slot Slot - 100,
				// which mirrors the offset used when saving; e.g. 102 → armor slot 2.
				if (val >= MainInventory.Length)
				{
					this.ArmorInventory[(int)val - 100] = itemStack;
				}
				else
				{
					// The blank stack that WriteToNbtFile saves for an empty hot bar slot reads back as empty.
					this.MainInventory[(int)val] = val2 == 0 ? null : itemStack;
				}
			}
		}

		public IList<IReleasable> Release()
		{
			return null;
		}

	}
}
