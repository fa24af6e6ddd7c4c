/*
 * A zombie pigman at half the adult's width and height that inherits its name and behaviour,
 * overriding only size and mob type.
 */
using Planet.Enums;

namespace Planet.Model.Entity
{
	public class ZombiePigmanBabyMob : ZombiePigmanMob, IZombiePigmanBabyMob
	{
		public ZombiePigmanBabyMob(Map.IMap map) : base(map) { }

		public override float Width
		{
			get { return .3f; }
		}

		public override float Height
		{
			get { return .975f; }
		}

		public override MobType Type
		{
			get { return MobType.ZombiePigmanBaby; }
		}
	}
}
