/*
 * Declares an FPS display view controller that can be anchored and exposes its UISprite widget.
 */
using Planet.Tools.NGUIExtensions;

namespace Planet.Controller.Game.HUD.FPS
{
    public interface IFPSController : IViewController
    {
        void SetAnchor(AnchorAdvanced anchorAdvanced);

        UISprite Widget { get; }
    }
}
