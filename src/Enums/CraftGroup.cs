/*
 * Explicit groups 0 to 4, with None following implicitly at 5.
 */
namespace Planet.Enums {
	public enum CraftGroup {
		Block = 0,
		Tool = 1,
		Armor = 2,
		Food = 3,
		Other = 4,

		None
	}
}
