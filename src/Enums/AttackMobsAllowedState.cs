/*
 * Two flags, 1 and 2. The value 0 has no name.
 */
using System;

namespace Planet.Enums {
	[Flags]
	public enum AttackMobsAllowedState {
		HostileMobsAllowed = 1 << 0,
		PassiveMobsAllowed = 1 << 1,

	}
}
