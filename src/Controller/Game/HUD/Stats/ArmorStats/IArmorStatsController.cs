/*
 * An armor stats display that sets its vertical offset according to whether absorption is enabled.
 */
namespace Planet.Controller.Game.HUD.Stats.ArmorStats
{
    public interface IArmorStatsController : IStatsController
    {
        void SetVerticalOffset(bool isAbsorptionEnabled);
    }
}
