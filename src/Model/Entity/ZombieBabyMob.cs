/*
 * A zombie at half the adult's width and height that reuses ZombieMob's name and behaviour,
 * changing only size and mob type.
 */
using Planet.Enums;

namespace Planet.Model.Entity
{
	public class ZombieBabyMob : ZombieMob, IZombieBabyMob
	{
		public ZombieBabyMob(Map.IMap map) : base(map) { }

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
			get { return MobType.ZombieBaby; }
		}
	}
}
