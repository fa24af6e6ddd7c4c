/*
 * Companion flags one bit above each type bit: 2, 8, 32, 128, 512 and 2048, filling the odd
 * positions.
 */
namespace Planet.Enums {
	public enum BodyContactValueMask : short {
		InLava = 1 << ((int)BodyContactType.InLava + 1),
		InWater = 1 << ((int)BodyContactType.InWater + 1),
		InFire = 1 << ((int)BodyContactType.InFire + 1),
		HeadInWater = 1 << ((int)BodyContactType.HeadInWater + 1),
		TouchesCactus = 1 << ((int)BodyContactType.TouchesCactus + 1),
		Walled = 1 << ((int)BodyContactType.Walled + 1)
	}
}
