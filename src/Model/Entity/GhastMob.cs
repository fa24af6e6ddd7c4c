/*
 * A hostile 4 by 4 mob with ghast type and name, where every item is a hit.
 */
using Planet.Enums;
using Planet.Model.Map;

namespace Planet.Model.Entity
{
	public class GhastMob : HostileMob, IGhastMob
	{
		public GhastMob(IMap map) : base(map)
		{
		}

		public override float Height { get { return 4f; } }

		public override float Width { get { return 4f; } }

		public override MobType Type { get { return MobType.Ghast; } }

		public override string Name { get { return LangResources.Mobs.Ghast; } }
	}
}
