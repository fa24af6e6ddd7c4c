/*
 * Hostile spider with a 0.9 by 0.9 box; all behaviour comes from HostileMob.
 */
using Planet.Enums;
using Planet.Model.Map;

namespace Planet.Model.Entity
{
    /// <summary>
    /// Spider mob
    /// </summary>
    public class SpiderMob : HostileMob, ISpiderMob
    {
        public SpiderMob(IMap map) : base(map)
        {
        }

        public override float Height { get { return 0.9f; } }

        public override float Width { get { return 0.9f; } }

        public override MobType Type { get { return MobType.Spider; } }

        public override string Name { get { return LangResources.Mobs.Spider; } }
    }
}
