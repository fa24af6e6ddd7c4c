/*
 * Mob kinds with implicit values, from Pig at 0 to Unknown at 26. Inserting a member renumbers
 * everything after it.
 */
namespace Planet.Enums {
	public enum MobType {
		Pig,
		Chicken,
		Sheep,
		Cow,
		Zombie,
		ZombieBaby,
		Spider,
		Creeper,
		Slime,
		Rabbit,
		Lamb,
		Chick,
		Calf,
		Piglet,
		Skeleton,
		Silverfish,
		Witch,
		Ocelot,
		OcelotKitten,
		Enderman,
		Wolf,
		Wolfling,
		IronGolem,
		ZombiePigman,
		Ghast,
		ZombiePigmanBaby,
		Unknown
	}
}
