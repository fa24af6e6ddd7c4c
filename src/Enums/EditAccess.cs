/*
 * Edit permission levels 0 to 2, from Private to All.
 */
namespace Planet.Enums {
	public enum EditAccess {
		Private,
		Friends,
		All
	}
}
