/*
 * A hostile mob with creeper type, size and name, whose ToString gives a fixed word instead of the
 * localized name.
 */
using Planet.Enums;
using Planet.Model.Map;

namespace Planet.Model.Entity
{
	public class CreeperMob : HostileMob, ICreeperMob
	{
		public CreeperMob(IMap map) : base(map)
		{
		}

		public override float Height { get { return 0.9f; } }

		public override float Width { get { return 0.9f; } }

		public override MobType Type { get { return MobType.Creeper; } }

		public override string Name { get { return LangResources.Mobs.Creeper; } }

		/// <summary>
		/// Item 259 sends a command; every other item, including 0, is a hit.
		/// </summary>
		public override ApplyItemResult ApplyItem(short itemId, short metadata)
		{
			return itemId == 259 ? ApplyItemResult.SendCommand : ApplyItemResult.Hit;
		}

		public override string ToString()
		{
			return "Creeper";
		}
	}
}
