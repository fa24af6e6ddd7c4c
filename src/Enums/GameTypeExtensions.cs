/*
 * Tests whether a game type is single-player and returns a display label for each game type.
 */
using System;

using Planet.Tools;

namespace Planet.Enums
{
	public static class GameTypeExtensions
	{
		public static bool IsSinglePlayer (this GameType gameType)
		{
			// Matches on the lowercased member name. SingleplayerSurvival becomes
			// "singleplayersurvival" and matches; Tutorial lacks the substring, so it is added
			// explicitly.
			return gameType.ToString ().ToLower ().Contains ("singleplayer") ||
			       gameType == GameType.Tutorial;
		}

		public static string ToLocalizedString (this GameType gameType)
		{
			switch (gameType)
			{
				case GameType.Survival:
					return LangResources.Common.SurvivalMode;

				case GameType.Creative:
					return LangResources.Common.CreativeMode;

				case GameType.SingleplayerSurvival:
					return LangResources.Common.SingleplayerSurvivalMode;

				case GameType.SingleplayerCreative:
					return LangResources.Common.SingleplayerCreativeMode;

				case GameType.Tutorial:
					return LangResources.Tutorial.TutorialTitle;

				case GameType.OwnedRooms:
					return LangResources.OwnedRooms.Name;

				default:
					// Unknown values are logged and yield an empty string instead of throwing.
					SLogger.LogException (new ArgumentOutOfRangeException ("gameType", gameType, null));
					return string.Empty;
			}
		}
	}
}
