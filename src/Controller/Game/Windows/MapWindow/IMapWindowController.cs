/*
 * A map window opened at a chunk position with teleport button text and a map type. Closed gives
 * the button and a nullable position.
 */
using System;
using Planet.Enums;
using Planet.Enums.View;
using Planet.Tools.Map;

namespace Planet.Controller.Game.Windows.MapWindow
{
    public interface IMapWindowController : IViewController
    {
        void Show(Vector2i position, string teleportButtonText, MapType mapType);
        event Action<WindowButtonType, Vector2i?> Closed;
    }
}
