/*
 * Sun phases 0 to 3: Sleep, Rise, Walk and Set.
 */
using System;


namespace Planet.Enums.Environment {
	public enum SunState {
		Sleep = 0,
		Rise = 1,
		Walk = 2,
		Set = 3,
	}
}
