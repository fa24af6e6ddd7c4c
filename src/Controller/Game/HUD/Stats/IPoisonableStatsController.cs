/*
 * An animated stats display whose SetValue overload adds a highlighted flag and an optional
 * poisoned flag.
 */
namespace Planet.Controller.Game.HUD.Stats
{
    public interface IPoisonableStatsController : IAnimatingStatsController
    {
        void SetValue(int val, bool highLighted, bool isPoisoned = false);
    }
}
