/*
 * A half-sized wolf that keeps all of WolfMob's item and taming behaviour, overriding only size,
 * mob type and localized name.
 */
using Planet.Enums;
using Planet.Model.Map.Item;

namespace Planet.Model.Entity
{
	public class WolflingMob : WolfMob, IWolflingMob
	{
		public WolflingMob(Map.IMap map, IItemSet itemSet) : base(map, itemSet) { }

		override public float Height
		{
			get { return .425f; }
		}

		override public float Width
		{
			get { return .3f; }
		}

		public override MobType Type
		{
			get { return MobType.Wolfling; }
		}

		public override string Name
		{
			get { return LangResources.Mobs.Wolfling; }
		}
	}
}
