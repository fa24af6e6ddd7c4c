/*
 * Singleplayer map sources, implicit 0 to 3, starting with Random.
 */
using System;


namespace Planet.Enums {
	public enum SingleplayerMapType {
		Random,
		Flat,
		Saved,
		Loaded,
	}
}
