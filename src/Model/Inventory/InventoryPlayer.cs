/*
 * Holds a player's main, armor and private chest item arrays plus a hot bar of slot numbers,
 * initially 0 to 8. Subclasses fix the main size and create MainInventory in constructors that run
 * after this one, so it stays null until then. Slot change events fire only when a caller invokes
 * NotifyInventorySlotChanged.
 */
using System;
using Planet.Model.Map.Item;

namespace Planet.Model.Inventory
{
	public abstract class InventoryPlayer : IInventoryPlayer
	{
		public const int MaxHotBarSize = 9;
		private const int ArmorInventorySize = 4;

		protected InventoryPlayer()
		{
			ArmorInventory = new ItemStack[ArmorInventorySize];
			PrivateChestInventory = new ItemStack[27];

			HotBar = new int[MaxHotBarSize];
			for (var i = 0; i < MaxHotBarSize; i++)
			{
				HotBar[i] = i;
			}
		}

		public abstract int MaxInventorySize { get; }
		public abstract bool ChangeableInventory { get; }

		public event Action<int, ItemStack> InventorySlotChanged;

		public ItemStack this[int index]
		{
			get
			{
				// Out-of-range reads give null; writes at or above the size throw, and a negative
				// write index fails at the array itself.
				return index < MaxInventorySize && index >= 0 ? MainInventory[index] : null;
			}
			set
			{
				var mainInventory = MainInventory;
				if (index >= MaxInventorySize)
				{
					throw new ArgumentOutOfRangeException("index : " + index + " greater than maximum inventory size: " +
					                                      MaxInventorySize);
				}
				mainInventory[index] = value;
			}
		}

		public void ClearAll()
		{
			for (var i = 0; i < MaxInventorySize; i++)
			{
				MainInventory[i] = null;
			}
			for (var i = 0; i < ArmorInventorySize; i++)
			{
				ArmorInventory[i] = null;
			}
			// The hot bar returns to 0, 1, 2 and so on, while PrivateChestInventory is left as it
			// is.
			for (var i = 0; i < HotBar.Length; i++)
			{
				HotBar[i] = i;
			}
		}

		public ItemStack[] MainInventory { get; set; }
		public ItemStack[] ArmorInventory { get; set; }
		public ItemStack[] PrivateChestInventory { get; private set; }
		public int[] HotBar { get; set; }

		public void SetHotBarSize(int size)
		{
			var newHotBar = new int[size];
			var oldHotBar = HotBar;
			HotBar = newHotBar;
			// Keeps the first size entries; a size above the current length makes Array.Copy
			// throw.
			Array.Copy(oldHotBar, HotBar, size);
		}

		public void NotifyInventorySlotChanged(int slot, ItemStack itemStack)
		{
			if (InventorySlotChanged != null)
			{
				InventorySlotChanged(slot, itemStack);
			}
		}
	}
}
