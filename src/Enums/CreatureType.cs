/*
 * Creature categories with implicit values 0 to 3.
 */
namespace Planet.Enums {
	public enum CreatureType {
		Monster,
		Creature,
		WaterCreature,
		Ambient
	}
}
