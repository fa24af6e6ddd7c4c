/*
 * Multiplayer is 0, which makes it the default value, and Singleplayer is 1.
 */
namespace Planet.Enums {
	public enum GameMode {
		Multiplayer,
		Singleplayer
	}
}
