/*
 * Ageable entity with a settable sheared flag.
 */
namespace Planet.Model.Singleplayer.Entity.Mobs
{
    public interface ISheep : IAgeableEntity
    {
        bool IsSheared { get; set; }
        
    }
}
