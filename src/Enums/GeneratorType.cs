/*
 * World generator kinds: Flat 0 and CavesAndWood 1.
 */
namespace Planet.Enums {
	public enum GeneratorType {
		Flat = 0,
		CavesAndWood = 1,
	}
}
