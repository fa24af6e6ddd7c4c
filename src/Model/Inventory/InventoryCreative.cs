/*
 * A creative-mode inventory with 256 main slots, flagged as not changeable; armor, chest and hot
 * bar setup come from InventoryPlayer.
 */
using Planet.Model.Map.Item;

namespace Planet.Model.Inventory
{
	public class InventoryCreative : InventoryPlayer, IInventoryCreative
	{
		private const int MaxCreativeInventorySize = 256;

		public InventoryCreative()
		{
			MainInventory = new ItemStack[MaxCreativeInventorySize];
		}

		public override int MaxInventorySize
		{
			get { return MaxCreativeInventorySize; }
		}

		public override bool ChangeableInventory
		{
			get { return false; }
		}
	}
}
