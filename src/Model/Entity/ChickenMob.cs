/*
 * A breedable mob with chicken size, type and name that treats four item ids as food.
 */
using Planet.Enums;
using Planet.Model.Map;

namespace Planet.Model.Entity
{
	public class ChickenMob : BreedableMobEntity, IChickenMob
	{
		public ChickenMob(IMap map) : base(map)
		{
		}

		public override float Width { get { return 0.9f; } }

		public override float Height { get { return 0.7f; } }

		/// <summary>
		/// Items 295, 362, 361 and 435 count as food: food sends a command when hungry and applies
		/// otherwise, and every other item is a hit.
		/// </summary>
		public override ApplyItemResult ApplyItem(short itemId, short metadata)
		{
			bool food = itemId == 295 || itemId == 362 || itemId == 361 || itemId == 435;
			return food ? (IsHungry ? ApplyItemResult.SendCommand : ApplyItemResult.Apply) : ApplyItemResult.Hit;
		}

		public override MobType Type { get { return MobType.Chicken; } }

		public override string Name { get { return LangResources.Mobs.Chicken; } }
	}
}
