/*
 * Flags starting at bit 1, with the values 2, 4 and 8.
 */
using System;

namespace Planet.Enums {
	[Flags]
	public enum NicknameVisibilityConditions {
		None = 0,

		NotInFog = 1 << 1,
		NotTooClose = 1 << 2,
		InCameraFrustrum = 1 << 3
	}
}
