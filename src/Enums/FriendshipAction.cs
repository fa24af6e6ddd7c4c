/*
 * Friendship actions with explicit values 0 to 8, and None at 0.
 */
namespace Planet.Enums {
	public enum FriendshipAction {
		None = 0,
		ApproveFriendship = 1,
		CancelFriendship = 2,
		Chat = 3,
		DenyFriendship = 4,
		FriendshipRequest = 5,
		Select = 6,
		Teleport = 7,
		Search = 8
	}
}
