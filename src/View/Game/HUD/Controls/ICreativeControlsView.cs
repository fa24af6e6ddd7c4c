/*
 * Touch controls with a fly mode flag, a fly button click event and a sneak press event carrying a
 * bool.
 */
using System;

namespace Planet.View.Game.HUD.Controls
{
    public interface ICreativeControlsView : ITouchControlsView
    {
        bool IsFlyMode { get; set; }

        event Action FlyButtonClick;
        event Action<bool> SneakButtonPress;
    }
}
