/*
 * Standalone controls with their own IsFlyMode and a fly indicator switch.
 */
namespace Planet.View.Game.HUD.Controls
{
    public interface ICreativeStandaloneControlsView : IStandaloneControlsView
    {
        bool IsFlyMode { get; set; }

        void SetFlyIndicatorActive(bool value);
    }
}
