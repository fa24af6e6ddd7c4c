/*
 * Death dialog built on the shared dialog window controller. Show writes the death message with
 * the chunk position below it and sets the button labels, then shows the view and finally turns
 * the creative button on or off.
 */
using Planet.Controller.Shared.AdsTools;
using Planet.Controller.Shared.Windows.DialogWindow;
using Planet.Enums;
using Planet.Service.ModalWindowsService;
using Planet.Tools.Map;
using Planet.View;
using Planet.View.Game.Survival;

namespace Planet.Controller.Game.Survival
{
    class DieWindowController :
        DialogWindowController,
        IDieWindowController
    {
        private readonly IDieWindowView _view;

        public DieWindowController(IViewStack viewStack, IDieWindowView view, IModalViewStack modalViewStack, 
            IAdsToolsController adsToolsController) :
            base(viewStack, view, modalViewStack, adsToolsController)
        {
            _view = view;
        }

        public void Show(string deathMessage, Vector2i chunkPosition, bool showCreativeButton)
        {
            // With message "Slain" and chunk (2, 5), the text is "Slain", a CRLF line break, then
            // "[2, 5]"; null is passed for the second label.
            _view.SetParameters(string.Format("{0}\r\n[{1}, {2}]", deathMessage, chunkPosition.X, chunkPosition.Z),
                null, LangResources.Windows.PlayCreative, LangResources.Common.Respawn);
            ShowView();

            // The creative button is set after ShowView, so the flag is applied to the view once
            // it is shown.
            _view.EnableCreativeButton(showCreativeButton);
        }
    }
}
