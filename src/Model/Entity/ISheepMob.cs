/*
 * A breedable sheep whose wool can be switched on and given a tint index.
 */
namespace Planet.Model.Entity
{
    public interface ISheepMob : IBreedableMobEntity, IMobEntity, ILivingMapEntity
    {
        bool WoolEnabled { get; set; }
        int IndexTint { get; set; }
    }
}
