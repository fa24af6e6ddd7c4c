/*
 * Map entity with gravity switched on from construction.
 */
using Planet.Model.Map;

namespace Planet.Model.Entity
{
    /// <summary>
    /// Snowball entity
    /// </summary>
    public class SnowballEntity : MapEntity, ISnowballEntity
    {
        public SnowballEntity(IMap map) : base(map) 
        {
            IsGravity = true;
        }
    }
}
