/*
 * Ageable entity with a settable egg-spawn tick counter.
 */
namespace Planet.Model.Singleplayer.Entity.Mobs
{
    public interface IChicken : IAgeableEntity
    {
        int TicksToSpawEgg { get; set; }
        
    }
}
