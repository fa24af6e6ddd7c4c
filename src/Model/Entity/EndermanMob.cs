/*
 * A hostile mob with enderman type and name, 2.9 tall and 0.6 wide, where every item is a hit.
 */
using Planet.Enums;
using Planet.Model.Map;

namespace Planet.Model.Entity
{
	public class EndermanMob : HostileMob, IEndermanMob
	{
		public EndermanMob(IMap map) : base(map)
		{
		}

		public override float Height { get { return 2.9f; } }

		public override float Width { get { return 0.6f; } }

		public override string Name { get { return LangResources.Mobs.Enderman; } }

		public override MobType Type { get { return MobType.Enderman; } }
	}
}
