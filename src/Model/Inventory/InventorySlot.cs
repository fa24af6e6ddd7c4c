/*
 * A mutable pairing of a slot index with the item stack in it, where a null stack means the slot
 * is empty.
 */
using Planet.Model.Map.Item;

namespace Planet.Model.Inventory
{
	public class InventorySlot
	{
		public InventorySlot(int index, ItemStack itemStack)
		{
			Index = index;
			ItemStack = itemStack;
		}

		public InventorySlot(int index) : this(index, null)
		{
		}

		public int Index { get; private set; }
		public ItemStack ItemStack { get; private set; }

		public void Clear()
		{
			ItemStack = null;
		}

		public void SetItemStack(ItemStack itemStack)
		{
			ItemStack = itemStack;
		}

		public void SetIndex(int index)
		{
			Index = index;
		}
	}
}
