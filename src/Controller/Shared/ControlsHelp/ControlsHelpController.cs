/*
 * Shows the controls help screen and fills its items for in-game or out-of-game use, with offset
 * handling inherited from the base class and its ads tools controller.
 */
namespace Planet.Controller.Shared.ControlsHelp
{
    using Planet.Controller.Shared.AdsTools;
    using Planet.View;
    using Planet.View.MainMenu.ControlsHelpView;

    public class ControlsHelpController : OffsettableViewController, IControlsHelpController
    {
        private readonly IControlsHelpView _view;

        public ControlsHelpController(
            IViewStack viewStack,
            IControlsHelpView view,
            IAdsToolsController adsToolsController)
            : base(viewStack, adsToolsController, view)
        {
            _view = view;
        }

        public void Show(bool inGame)
        {
            ShowView();
            _view.InitializeControlsHelpItem(inGame);
        }
    }
}
