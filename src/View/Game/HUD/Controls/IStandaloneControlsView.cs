/*
 * Controls view with a single indicator scale and a sneak indicator switch.
 */
namespace Planet.View.Game.HUD.Controls
{
    public interface IStandaloneControlsView : IControlsView
    {
        void SetScale(float indicatorsScale);

        void SetSneakIndicatorActive(bool value);
    }
}
