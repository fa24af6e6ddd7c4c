/*
 * Two recipe kinds: Simple at 0 and All at 1.
 */
namespace Planet.Enums {
	public enum CraftRecipeType {
		Simple = 0,
		All = 1
	}
}
