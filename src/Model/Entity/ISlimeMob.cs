/*
 * A slime mob whose size is set by Initialize.
 */
namespace Planet.Model.Entity
{
    public interface ISlimeMob : IMobEntity, ILivingMapEntity
    {
        void Initialize(int size);
    }
}
