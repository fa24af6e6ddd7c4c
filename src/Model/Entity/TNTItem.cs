using Planet.Model.Map;

namespace Planet.Model.Entity
{
    /// <summary>
    /// TNT item
    /// </summary>
    public class TNTItem : MapEntity, ITNTItem
    {
        /// <summary>
        /// No gravity is set here, unlike the projectile entities.
        /// </summary>
        public TNTItem(IMap map) : base(map) { }
    }
}
