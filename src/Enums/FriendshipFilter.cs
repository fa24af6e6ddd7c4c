/*
 * Filter flags on bits 0 to 6. ViewFilters combines Default, Friends, Pending and Online into 29.
 */
using System;

namespace Planet.Enums {
	[Flags]
	public enum FriendshipFilter {
		None        = 0,
		Default     = 1 << 0,
		Search      = 1 << 1,
		Friends     = 1 << 2,
		Pending     = 1 << 3,
		Online      = 1 << 4,
		LocalSearch = 1 << 5,
		Offline     = 1 << 6,

		ViewFilters = Default |
		              Friends |
		              Pending |
		              Online
	}
}
