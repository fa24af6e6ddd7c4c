/*
 * Crafting places: Inventory 0, Workbench 1 and Furnace 2.
 */
namespace Planet.Enums {
	public enum CraftingTool {
		Inventory = 0,
		Workbench = 1,
		Furnace = 2
	}
}
