/*
 * Uses even numbers from 0 to 10, so each kind owns two bit positions in the mask enums.
 */
namespace Planet.Enums {
	public enum BodyContactType {
		InLava,
		InWater = 2,
		InFire = 4,
		HeadInWater = 6,
		TouchesCactus = 8,
		Walled = 10
	}
}
