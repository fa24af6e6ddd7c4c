/*
 * Fallback mob with a 1 by 1 box, the Unknown type and a localized name.
 */
using Planet.Enums;
using Planet.Model.Map;

namespace Planet.Model.Entity
{
    /// <summary>
    /// Unknown mob
    /// </summary>
    public class UnknownMob : MobEntity, IUnknownMob
    {
        public UnknownMob(IMap map) : base(map) { }

        public override float Height { get { return 1; } }

        public override float Width { get { return 1; } }

        public override MobType Type { get { return MobType.Unknown; } }

        public override string Name { get { return LangResources.Mobs.Unknown; } }
    }
}
