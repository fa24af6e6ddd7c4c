/*
 * A smaller cow variant with its own size and name that reports Calf as its type.
 */
using Planet.Enums;
using Planet.Model.Map;

namespace Planet.Model.Entity
{
	public class CalfMob : CowMob, ICalfMob
	{
		public CalfMob(IMap map) : base(map)
		{
		}

		public override float Width { get { return 0.95f; } }

		public override float Height { get { return 0.65f; } }

		public override MobType Type { get { return MobType.Calf; } }

		/// <summary>
		/// Overrides CowMob's rules: item 325 is not special here, item 296 sends a command when
		/// hungry and applies otherwise, and any other item is a hit.
		/// </summary>
		public override ApplyItemResult ApplyItem(short itemId, short metadata)
		{
			if (itemId == 296) return IsHungry ? ApplyItemResult.SendCommand : ApplyItemResult.Apply;
			return ApplyItemResult.Hit;
		}

		public override string Name { get { return LangResources.Mobs.Calf; } }
	}
}
