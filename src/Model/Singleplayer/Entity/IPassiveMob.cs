/*
 * Mob with a settable anger flag.
 */
namespace Planet.Model.Singleplayer.Entity
{
    public interface IPassiveMob : IMob
    {
         bool IsAngry { get; set; }

    }
}
