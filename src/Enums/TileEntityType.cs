/*
 * Tile entity kinds with explicit values 0 to 4.
 */
namespace Planet.Enums {
	public enum TileEntityType {
		Chest = 0,
		PrivateChest = 1,
		Furnace = 2,
		Brewing = 3,
		Cauldron = 4
	}
}
