/*
 * Explicit ids 0 to 7 covering multiplayer, singleplayer, tutorial and room modes.
 */
namespace Planet.Enums {
	public enum GameType {
		Survival = 0,
		Creative = 1,

		SingleplayerSurvival = 2,
		SingleplayerCreative = 3,
		Tutorial = 4,
		OwnedRooms = 5,
		GAME_TYPE_LOCAL_PLAY = 6,
		MultipayerSwords = 7
	}
}
