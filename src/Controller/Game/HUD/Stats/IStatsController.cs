/*
 * The base stats display: a readable current value, a setter, scaling by free size, and its
 * UIWidget.
 */
using Planet.Tools.NGUIExtensions;

namespace Planet.Controller.Game.HUD.Stats
{
    public interface IStatsController : IViewController
    {
        int CurrentValue { get; }
        void SetValue(int value);
        void SetScale(int freeSize);

        UIWidget Widget { get; }
    }
}
