/*
 * Short flags at each contact kind's own bit: 1, 4, 16, 64, 256 and 1024. All sums them to 1365,
 * which is every even bit from 0 to 10.
 */
namespace Planet.Enums {
	public enum BodyContactTypeMask : short {
		InLava = 1 << (int)BodyContactType.InLava,
		InWater = 1 << (int)BodyContactType.InWater,
		InFire = 1 << (int)BodyContactType.InFire,
		HeadInWater = 1 << (int)BodyContactType.HeadInWater,
		TouchesCactus = 1 << (int)BodyContactType.TouchesCactus,
		Walled = 1 << (int)BodyContactType.Walled,

		All = InLava |
		      InWater |
		      InFire |
		      HeadInWater |
		      TouchesCactus |
		      Walled
	}
}
