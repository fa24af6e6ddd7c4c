/*
 * A hostile zombie mob that adds nothing to HostileMob beyond its fixed 0.6 by 1.95 size, mob type
 * and localized name.
 */
using Planet.Enums;

namespace Planet.Model.Entity
{
	public class ZombieMob : HostileMob, IZombieMob
	{
		public ZombieMob(Map.IMap map) : base(map) { }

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
			get { return MobType.Zombie; }
		}

		public override string Name
		{
			get { return LangResources.Mobs.Zombie; }
		}
	}
}
