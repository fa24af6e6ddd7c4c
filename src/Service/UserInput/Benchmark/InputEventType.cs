/*
 * Lists twelve input event kinds whose names mirror the touch controller events, such as Build,
 * Dig, Move and Look.
 */
namespace Planet.Service.UserInput.Benchmark
{
    public enum InputEventType
    {
        OnBuild,
        OnDig,
        OnDigStart,
        OnDigStop,
        OnFlyDown,
        OnFlyModeSet,
        OnFlyUp,
        OnMove,
        OnLook,
        OnReady,
        OnSelect,
        OnSneakMode
    }
}
