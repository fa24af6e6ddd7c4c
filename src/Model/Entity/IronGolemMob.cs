/*
 * A tamable mob with iron golem size, type and name, whose only special item case is id 0 while
 * its taming state is TamedByMe.
 */
using Planet.Enums;
using Planet.Model.Map;
using Planet.Model.Map.Item;

namespace Planet.Model.Entity
{
	public class IronGolemMob : TamableMobEntity, IIronGolemMob
	{
		public IronGolemMob(IMap map, IItemSet itemSet) : base(map, itemSet)
		{
		}

		public override float Height { get { return 2.7f; } }

		public override float Width { get { return 1.4f; } }

		public override string Name { get { return LangResources.Mobs.IronGolem; } }

		public override MobType Type { get { return MobType.IronGolem; } }

		/// <summary>
		/// Item id 0 sends a command only in the TamedByMe state; the same id in any other taming
		/// state, and every other item, is a hit.
		/// </summary>
		public override ApplyItemResult ApplyItem(short itemId, short metadata)
		{
			if (itemId == 0 && TamingState == TamingState.TamedByMe)
			{
				return ApplyItemResult.SendCommand;
			}
			return ApplyItemResult.Hit;
		}
	}
}
