/*
 * Classifies entity types as hostile using an explicit list of eleven values; any enum member not
 * listed counts as non-hostile.
 */
namespace Planet.Enums
{
	public static class EntityTypeExtensions
	{
		public static bool IsHostileEntity (this EntityType value)
		{
			return value == EntityType.Creeper ||
			       value == EntityType.Skeleton ||
			       value == EntityType.Spider ||
			       value == EntityType.Slime ||
			       value == EntityType.Zombie ||
			       value == EntityType.ZombieBaby ||
			       value == EntityType.Witch ||
			       value == EntityType.Wolf ||
			       value == EntityType.ZombiePigman ||
			       value == EntityType.ZombiePigmanBaby ||
			       value == EntityType.Ghast;
		}
	}
}
