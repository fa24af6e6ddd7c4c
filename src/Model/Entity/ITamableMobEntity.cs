/*
 * A breedable mob that holds a settable taming state.
 */
using Planet.Enums;

namespace Planet.Model.Entity
{
    public interface ITamableMobEntity : IBreedableMobEntity
    {
        TamingState TamingState { get; set; }
    }
}
