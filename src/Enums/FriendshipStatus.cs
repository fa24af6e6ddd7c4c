/*
 * Friendship progression 0 to 2: None, Pending and Approved.
 */
namespace Planet.Enums {
	public enum FriendshipStatus {
		None,
		Pending,
		Approved
	}
}
