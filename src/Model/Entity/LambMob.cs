/*
 * A smaller sheep variant with lamb type, size and name.
 */
using Planet.Enums;
using Planet.Model.Map;

namespace Planet.Model.Entity
{
	public class LambMob : SheepMob, ILambMob
	{
		public LambMob(IMap map) : base(map)
		{
		}

		public override float Height { get { return 0.65f; } }

		public override float Width { get { return 1f; } }

		public override MobType Type { get { return MobType.Lamb; } }

		/// <summary>
		/// Overrides the inherited rules: item 296 sends a command when hungry and applies
		/// otherwise, and every other item is a hit.
		/// </summary>
		public override ApplyItemResult ApplyItem(short itemId, short metadata)
		{
			if (itemId == 296) return IsHungry ? ApplyItemResult.SendCommand : ApplyItemResult.Apply;
			return ApplyItemResult.Hit;
		}

		public override string Name { get { return LangResources.Mobs.Lamb; } }
	}
}
