/*
 * A mob that can breed, with a settable flag for whether it is hungry.
 */
namespace Planet.Model.Entity
{
    public interface IBreedableMobEntity : IMobEntity, ILivingMapEntity
    {
        bool IsHungry { get; set; }
    }
}
