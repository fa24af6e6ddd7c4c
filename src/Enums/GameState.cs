/*
 * Flags on bits 0 to 4, with All equal to 31.
 */
using System;

namespace Planet.Enums {
	[Flags]
	public enum GameState {
		Init = 1 << 0,
		Connect = 1 << 1,
		Account = 1 << 2,
		MainMenu = 1 << 3,
		OnMap = 1 << 4,

		All = Init | Connect | Account | MainMenu | OnMap
	}
}
