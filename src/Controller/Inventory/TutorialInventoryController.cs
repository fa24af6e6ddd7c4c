/*
 * Tutorial variant of the survival inventory: Init only clears contents, ignoring the saved items
 * and hotbar arguments, and dig time is always half of DefaultDigSpeed whatever the block or item.
 */
using Planet.Model.Inventory;
using Planet.Model.Map.Block;
using Planet.Model.Map.Item;

namespace Planet.Controller.Inventory
{
	public class TutorialInventoryController : SurvivalInventoryController
	{
		public TutorialInventoryController(IInventorySurvival inventorySurvival)
		: base(inventorySurvival)
		{
		}

		public override void Init(System.Collections.Generic.List<int> hotbar, ItemStack[] inventory = null)
		{
			Inventory.ClearAll();
		}

		public override float GetCurrentToolDigTime(Block block, float baseDigSpeed)
		{
			return DefaultDigSpeed * 0.5f;
		}
	}
}
