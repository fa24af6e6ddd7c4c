/*
 * Hostile skeleton with a 0.6 wide, 1.99 high box; all behaviour comes from HostileMob.
 */
using Planet.Enums;
using Planet.Model.Map;

namespace Planet.Model.Entity
{
    /// <summary>
    /// Skeleton mob
    /// </summary>
    public class SkeletonMob : HostileMob, ISkeletonMob
    {
        public SkeletonMob(IMap map) : base(map)
        {
        }

        public override float Height { get { return 1.99f; } }

        public override float Width { get { return 0.6f; } }

        public override MobType Type { get { return MobType.Skeleton; } }

        public override string Name { get { return LangResources.Mobs.Skeleton; } }
    }
}
