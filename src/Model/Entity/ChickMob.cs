/*
 * A smaller chicken variant that keeps ChickenMob's feeding rules but reports Chick as its type,
 * with its own size and name.
 */
using Planet.Enums;
using Planet.Model.Map;

namespace Planet.Model.Entity
{
	public class ChickMob : ChickenMob, IChickMob
	{
		public ChickMob(IMap map) : base(map)
		{
		}

		public override float Width { get { return 0.45f; } }

		public override float Height { get { return 0.35f; } }

		public override MobType Type { get { return MobType.Chick; } }

		public override string Name { get { return LangResources.Mobs.Chick; } }
	}
}
