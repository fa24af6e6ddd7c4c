/*
 * A survival-mode inventory with 36 main slots, flagged as changeable; everything else comes from
 * InventoryPlayer.
 */
using Planet.Model.Map.Item;

namespace Planet.Model.Inventory
{
	public class InventorySurvival : InventoryPlayer, IInventorySurvival
	{
		public const int MaxSurvivalInventorySize = 36;

		public InventorySurvival()
		{
			MainInventory = new ItemStack[MaxSurvivalInventorySize];
		}

		public override int MaxInventorySize
		{
			get { return MaxSurvivalInventorySize; }
		}

		public override bool ChangeableInventory
		{
			get { return true; }
		}
	}
}
