/*
 * Bit-flag helpers and conversions for the game-type flags enum, turning a value into a protocol
 * game mode or a game type and map type pair.
 */
using System;

using Planet.Tools;

using protocol;

namespace Planet.Enums
{
	public static class GlobalGameTypeExtensions
	{
		/// <summary>
		/// Check flag existence in GlobalGameType
		/// </summary>
		public static Boolean HasFlag (this GlobalGameType value, GlobalGameType flag)
		{
			// Returns true if any bit of flag is present. A flag that combines two bits matches
			// when value has just one of them.
			return (value & flag) != 0;
		}

		public static bool IsOnlySingleBitSet (this GlobalGameType value)
		{
			var intValue = (int) value;
			// A power of two has exactly one bit, and clearing its lowest bit leaves zero. For
			// example, 4 & 3 is 0, so 4 passes, while 6 & 5 is 4, so 6 fails. Zero would pass the
			// bit test, hence the explicit non-zero check.
			return (intValue & (intValue - 1)) == 0 && intValue != 0;
		}

		public static bool IsSinglePlayer (this GlobalGameType gameType)
		{
			// Relies only on member names; there is no separate tutorial case.
			return gameType.ToString ().ToLower ().Contains ("singleplayer");
		}

		public static pGameMode ToProtoGameMode (this GlobalGameType gameType)
		{
			switch (gameType)
			{
				case GlobalGameType.Survival:
					return pGameMode.SURVIVAL;

				case GlobalGameType.CreativeRentable:
				case GlobalGameType.CreativeRenewable:
					return pGameMode.CREATIVE;

				// Any value other than the three listed, including combined flags, is logged and
				// falls back to CREATIVE.
				default:
					SLogger.LogException (new ArgumentOutOfRangeException ("gameType", gameType, null));
					return pGameMode.CREATIVE;
			}
		}

		/// <summary>
		/// Only the two creative values carry a map type; the other listed values pair with null,
		/// and combined or unknown values throw.
		/// </summary>
		public static Couple<GameType, MapType?> ToGameTypeMapType (this GlobalGameType value)
		{
			switch (value)
			{
				case GlobalGameType.CreativeRentable:
					return new Couple<GameType, MapType?> (GameType.Creative, MapType.Original);
				case GlobalGameType.CreativeRenewable:
					return new Couple<GameType, MapType?> (GameType.Creative, MapType.Islands);
				case GlobalGameType.Survival:
					return new Couple<GameType, MapType?> (GameType.Survival, null);

				case GlobalGameType.SingleplayerCreative:
					return new Couple<GameType, MapType?> (GameType.SingleplayerCreative, null);

				case GlobalGameType.SingleplayerSurvival:
					return new Couple<GameType, MapType?> (GameType.SingleplayerSurvival, null);

				case GlobalGameType.OwnedRooms:
					return new Couple<GameType, MapType?> (GameType.OwnedRooms, null);

				default:
					throw new ArgumentOutOfRangeException ("value", value, null);
			}
		}
	}
}
