/*
 * Moon and stars phases 0 to 3: WaitDay, Appear, Show and Disappear.
 */
using System;


namespace Planet.Enums.Environment {
	public enum MoonStarsState {
		WaitDay = 0,
		Appear = 1,
		Show = 2,
		Disappear = 3
	}
}
