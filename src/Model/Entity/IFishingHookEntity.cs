/*
 * A fishing hook on the map that can report whether it is in water.
 */
namespace Planet.Model.Entity
{
    public interface IFishingHookEntity : IMapEntity
    {
        bool IsInWater();
    }
}
