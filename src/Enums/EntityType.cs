/*
 * Values are explicit, so reordering the members does not change any id.
 */
namespace Planet.Enums {
	/// <summary>
	/// Explicit ids from 0 to 46. Item, Player, projectiles and effects share this space with mobs.
	/// </summary>
	public enum EntityType {
		/// <summary>
		/// MobType numbers the same creatures differently: Pig is 8 here and 0 there. A cast
		/// between the two enums therefore does not keep the creature.
		/// </summary>
		Calf = 0,
		Chick = 1,
		Chicken = 2,
		Cow = 3,
		Dog = 4,
		Foal = 5,
		Horse = 6,
		Lamb = 7,
		Pig = 8,
		Piglet = 9,
		PumpkinHead = 10,
		Sheep = 11,
		Spider = 12,
		Skeleton = 13,
		Silverfish = 14,
		Turkey = 15,
		Wolf = 16,
		Zombie = 17,
		ZombieBaby = 18,
		Item = 19,
		Player = 20,
		Rabbit = 21,
		RabbitChild = 22,
		Creeper = 23,
		Slime = 24,
		TNT = 25,
		Arrow = 26,
		Egg = 27,
		SplashPotion = 28,
		FallingBlock = 29,
		Lightning = 30,
		Snowball = 31,
		Witch = 32,
		Fireball = 33,
		GhastFireball = 34,
		Ghast = 35,
		Blaze = 36,
		Enderman = 37,
		FishingHook = 38,
		Ocelot = 39,
		OcelotKitten = 40,
		ZombiePigman = 41,
		IronGolem = 42,
		ZombiePigmanBaby = 43,
		Unknown = 44,
		Wolfling = 45,
		WolflingChild = 46
	}
}
