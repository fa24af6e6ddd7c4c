/*
 * Flags derived from GameType. Because + binds tighter than <<, CreativeRenewable is 1 << 2 = 4
 * and SingleplayerSurvival is 1 << 4 = 16.
 */
using System;

namespace Planet.Enums {
	[Flags]
	public enum GlobalGameType {
		Survival 				= 1 << (int)GameType.Survival,
		CreativeRentable 		= 1 << (int)GameType.Creative,
		CreativeRenewable 		= 1 << (int)GameType.Creative + 1,
		SingleplayerCreative 	= 1 << (int)GameType.SingleplayerCreative,
		SingleplayerSurvival 	= 1 << (int)GameType.SingleplayerCreative + 1,
		OwnedRooms 				= 1 << (int)GameType.OwnedRooms
	}
}
