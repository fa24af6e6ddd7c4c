/*
 * Armor slots numbered 0 to 3, from Helmet down to Boots.
 */
namespace Planet.Enums {
	public enum ArmorType {
		Helmet = 0,
		ChestPlate = 1,
		Leggins = 2,
		Boots = 3
	}
}
