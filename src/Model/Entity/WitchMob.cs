/*
 * Hostile witch with a 0.6 wide, 1.95 high box; all behaviour comes from HostileMob.
 */
using Planet.Enums;
using Planet.Model.Map;

namespace Planet.Model.Entity
{
    /// <summary>
    /// Witch mob
    /// </summary>
    public class WitchMob : HostileMob, IWitchMob
    {
        public WitchMob(IMap map) : base(map)
        {
        }

        public override float Height { get { return 1.95f; } }

        public override float Width { get { return 0.6f; } }

        public override string Name { get { return LangResources.Mobs.Witch; } }

        public override MobType Type { get { return MobType.Witch; } }
    }
}
