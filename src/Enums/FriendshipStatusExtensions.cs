/*
 * Turns a friendship status into its localized label; Approved, Pending and None each map to a
 * text, and any other value throws.
 */
using System;

namespace Planet.Enums
{
	public static class FriendshipStatusExtensions
	{
		public static String ToLocalizedString (this FriendshipStatus status)
		{
			switch (status)
			{
				case FriendshipStatus.Approved:
					return LangResources.Friendship.Approved;
				case FriendshipStatus.Pending:
					return LangResources.Friendship.Pending;
				case FriendshipStatus.None:
					return LangResources.Friendship.None;
				default:
					throw new ArgumentOutOfRangeException ("status", status, null);
			}
		}
	}
}
