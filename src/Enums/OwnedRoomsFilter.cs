/*
 * Room list filters and orders, explicit 0 to 4.
 */
namespace Planet.Enums {
	public enum OwnedRoomsFilter {
		OwnMaps = 0,
		Friends = 1,
		ByLikes = 2,
		ByOnline = 3,
		Newest = 4
	}
}
