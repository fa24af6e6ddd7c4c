/*
 * A hostile zombie pigman whose only additions to HostileMob are its fixed 0.6 by 1.95 size, its
 * mob type and a localized name.
 */
using Planet.Enums;

namespace Planet.Model.Entity
{
	public class ZombiePigmanMob : HostileMob, IZombiePigmanMob
	{
		public ZombiePigmanMob(Map.IMap map) : base(map) { }

		override public float Height
		{
			get { return 1.95f; }
		}

		public override float Width
		{
			get { return .6f; }
		}

		public override MobType Type
		{
			get { return MobType.ZombiePigman; }
		}

		public override string Name
		{
			get { return LangResources.Mobs.ZombiePigman; }
		}
	}
}
