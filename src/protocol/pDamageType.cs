/*
 * Enumerates damage causes as protobuf enum values 0 through 17, followed by alias names that map
 * onto those same numbers.
 */
using ProtoBuf;

namespace protocol
{
	[ProtoContract(Name = @"pDamageType")]
	public enum pDamageType
	{
		[ProtoEnum(Name = @"UNKNOWN")]
		UNKNOWN = 0,
		[ProtoEnum(Name = @"CACTUS")]
		CACTUS = 1,
		[ProtoEnum(Name = @"DROWN")]
		DROWN = 2,
		[ProtoEnum(Name = @"FALL")]
		FALL = 3,
		[ProtoEnum(Name = @"FIRE")]
		FIRE = 4,
		[ProtoEnum(Name = @"HIT")]
		HIT = 5,
		[ProtoEnum(Name = @"IN_WALL")]
		IN_WALL = 6,
		[ProtoEnum(Name = @"LAVA")]
		LAVA = 7,
		[ProtoEnum(Name = @"POISONED")]
		POISONED = 8,
		[ProtoEnum(Name = @"POTION")]
		POTION = 9,
		[ProtoEnum(Name = @"SHOT")]
		SHOT = 10,
		[ProtoEnum(Name = @"STARVE")]
		STARVE = 11,
		[ProtoEnum(Name = @"SUICIDE")]
		SUICIDE = 12,
		[ProtoEnum(Name = @"EXPLOSION")]
		EXPLOSION = 13,
		[ProtoEnum(Name = @"FROM_THE_HEAVENS")]
		FROM_THE_HEAVENS = 14,
		[ProtoEnum(Name = @"FALLINGBLOCK")]
		FALLINGBLOCK = 15,
		[ProtoEnum(Name = @"TNTBLOCK")]
		TNTBLOCK = 16,
		[ProtoEnum(Name = @"GENERIC")]
		GENERIC = 17,
		/// <summary>
		/// Aliases carry no ProtoEnum attribute and add no wire values; each is another name for a
		/// tagged member, so DAMAGE_TYPE_MAGIC, SPLASH, ThrownPotion and ThrownSplashPotion all
		/// serialize as 9. Because several names share one value, ToString may return any of them,
		/// so compare these values by number, not by name.
		/// </summary>
		Default = CACTUS,
		DROWNED = DROWN,
		Fall = FALL,
		fall = FALL,
		Fire = FIRE,
		Mob = HIT,
		Lava = LAVA,
		DAMAGE_TYPE_POISON = POISONED,
		DAMAGE_TYPE_MAGIC = POTION,
		SPLASH = POTION,
		ThrownPotion = POTION,
		ThrownSplashPotion = POTION,
		ARROW = SHOT,
		TYPE_PROJECTILE = SHOT,
		STARVING = STARVE,
		Hunger = STARVE,
		suicide = SUICIDE,
		Explosion = EXPLOSION,
		DT_Explosion = EXPLOSION,
		ExplosionDrown = EXPLOSION
	}
}
