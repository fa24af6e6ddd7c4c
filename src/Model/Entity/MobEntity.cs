/*
 * Base for mobs: each subclass names its type and localized name, every item is a hit unless
 * overridden, and ToString returns Name.
 */
using Planet.Enums;
using Planet.Model.Map;

namespace Planet.Model.Entity
{
	public abstract class MobEntity : LivingMapEntity, IMobEntity
	{
		public abstract string Name { get; }

		public abstract MobType Type { get; }

		protected MobEntity(IMap map) : base(map)
		{
		}

		public virtual ApplyItemResult ApplyItem(short itemId, short metadata)
		{
			return ApplyItemResult.Hit;
		}

		public override string ToString()
		{
			return Name;
		}
	}
}
