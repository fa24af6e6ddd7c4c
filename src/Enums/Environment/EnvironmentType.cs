/*
 * Surrounding medium kinds, implicit 0 to 4, with Unknown last.
 */
using System;

namespace Planet.Enums.Environment {
	public enum EnvironmentType {
		Air,
		Water,
		Lava,
		Portal,
		Unknown
	}
}
