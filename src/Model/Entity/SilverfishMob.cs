/*
 * Hostile silverfish with a 0.4 wide, 0.3 high box; all behaviour comes from HostileMob.
 */
using Planet.Enums;
using Planet.Model.Map;

namespace Planet.Model.Entity
{
    /// <summary>
    /// Silverfish mob
    /// </summary>
    public class SilverfishMob : HostileMob, ISilverfishMob
    {
        public SilverfishMob(IMap map) : base(map)
        {
        }

        public override float Height { get { return 0.3f; } }

        public override float Width { get { return 0.4f; } }

        public override MobType Type { get { return MobType.Silverfish; } }

        public override string Name { get { return LangResources.Mobs.Silverfish; } }
    }
}
