/*
 * Map entity with gravity switched on from construction.
 */
using Planet.Model.Map;

namespace Planet.Model.Entity
{
    /// <summary>
    /// Unknown projectile entity
    /// </summary>
    public class UnknownProjectileEntity : MapEntity, IUnknownProjectileEntity
    {
        public UnknownProjectileEntity(IMap map) : base(map) 
        {
            IsGravity = true;
        }
    }
}
