/*
 * A breedable cow mob whose bounding box width is widened by 0.5 and which reacts to two item ids.
 */
using Planet.Enums;
using Planet.Model.Map;

namespace Planet.Model.Entity
{
	public class CowMob : BreedableMobEntity, ICowMob
	{
		public CowMob(IMap map) : base(map)
		{
		}

		public override float Width { get { return 0.9f; } }

		public override float Height { get { return 1.3f; } }

		public override float ExpandWidthBoundingBox { get { return 0.5f; } }

		public override MobType Type { get { return MobType.Cow; } }

		/// <summary>
		/// Item 325 applies whatever the hunger flag says; item 296 sends a command only when
		/// hungry and applies otherwise; anything else is a hit.
		/// </summary>
		public override ApplyItemResult ApplyItem(short itemId, short metadata)
		{
			if (itemId == 325) return ApplyItemResult.Apply;
			if (itemId == 296) return IsHungry ? ApplyItemResult.SendCommand : ApplyItemResult.Apply;
			return ApplyItemResult.Hit;
		}

		public override string Name { get { return LangResources.Mobs.Cow; } }
	}
}
