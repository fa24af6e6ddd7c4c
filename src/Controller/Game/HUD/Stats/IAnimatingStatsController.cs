/*
 * A stats display that adds a single PlayAnimation call to IStatsController.
 */
namespace Planet.Controller.Game.HUD.Stats
{
    public interface IAnimatingStatsController : IStatsController
    {
        void PlayAnimation();
    }
}
