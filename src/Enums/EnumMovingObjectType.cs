/*
 * Moving object kinds: Tile 0 and Entity 1.
 */
namespace Planet.Enums {
	public enum EnumMovingObjectType {
		Tile = 0,
		Entity = 1
	}
}
