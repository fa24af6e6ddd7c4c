/*
 * Room actions: Join 0, Edit 1 and Delete 2.
 */
namespace Planet.Enums {
	public enum OwnedRoomsAction {
		Join = 0,
		Edit = 1,
		Delete = 2
	}
}
