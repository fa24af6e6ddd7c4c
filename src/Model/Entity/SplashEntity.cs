/*
 * Droppable item with gravity switched on from construction.
 */
using Planet.Model.Map;

namespace Planet.Model.Entity
{
    /// <summary>
    /// Splash entity
    /// </summary>
    public class SplashEntity : DroppableItem, ISplashEntity
    {
        public SplashEntity(IMap map) : base(map) 
        {
            IsGravity = true;
        }
    }
}
