/*
 * Wraps an FPS view as a view controller, exposing the view's sprite widget and passing anchor
 * settings straight through to the view.
 */
using Planet.Tools.NGUIExtensions;
using Planet.View.Game.HUD.FPS;

namespace Planet.Controller.Game.HUD.FPS
{
    internal class FPSController : ViewController, IFPSController
    {
        private readonly IFPSView _view;

        public FPSController(IFPSView view)
            : base(view)
        {
            _view = view;
        }

        public UISprite Widget
        {
            get { return _view.Widget; }
        }

        public void SetAnchor(AnchorAdvanced anchorAdvanced)
        {
            _view.SetAnchor(anchorAdvanced);
        }
    }
}
