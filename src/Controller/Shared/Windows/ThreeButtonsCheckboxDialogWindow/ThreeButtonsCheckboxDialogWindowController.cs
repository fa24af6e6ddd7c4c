/*
 * Adds a bool value from the view to the three-button dialog. It shows the spawn-zone build
 * restriction dialog with all buttons. On close, the base dialog handles the button first, then
 * the button and the view's bool are sent to a single subscriber.
 */
using System;
using Planet.Controller.Shared.AdsTools;
using Planet.Controller.Shared.Windows.ThreeButtonsDialogWindow;
using static Planet.Enums.LangResources;
using Planet.Enums.View;
using Planet.View;
using Planet.View.Shared.Windows.ThreeButtonDialogWindow;
using Planet.View.Shared.Windows.ThreeButtonsCheckboxDialogWindow;

namespace Planet.Controller.Shared.Windows.ThreeButtonsCheckboxDialogWindow
{
    internal class ThreeButtonsCheckboxDialogWindowController : ThreeButtonsDialogWindowController, IThreeButtonsCheckboxDialogWindowController
    {
        private readonly IThreeButtonsCheckboxDialogWindowView _view;

        public ThreeButtonsCheckboxDialogWindowController(IViewStack viewStack, IThreeButtonsCheckboxDialogWindowView view,
            IModalViewStack modalViewStack, IAdsToolsController adsToolsController)
            : base(viewStack, view, modalViewStack, adsToolsController)
        {
            _view = view;
        }

        private Action<WindowButtonType, bool> _closed;

        /// <summary>
        /// Adding a handler replaces the previous one; OnClosed is virtual so subclasses can change
        /// how the result is raised.
        /// </summary>
        public new event Action<WindowButtonType, bool> Closed
        {
            add
            {
                _closed = null;
                _closed += value;
            }
            remove { _closed -= value; }
        }

        public void ShowSpawnZoneRestrictionDialog()
        {
            _view.SetParameters(ChunkRent.SpawnZoneBuild, Messages.ArrowDescription, ChunkRent.ShowDirection,
                Planet.Enums.LangResources.Windows.Cancel, Common.Teleport);
            _view.SetConfiguration(ThreeButtonsDialogWindowView.Configuration.All);

            ShowView();
        }

        protected virtual void OnClosed(WindowButtonType windowButtonType, bool value)
        {
            if (_closed != null)
            {
                _closed(windowButtonType, value);
            }
        }

        protected override void ViewOnClosed(WindowButtonType windowButtonType)
        {
            // Base handling runs first, so a Neutral press has already closed the window before
            // the value is reported.
            base.ViewOnClosed(windowButtonType);
            OnClosed(windowButtonType, _view.Value);
        }
    }
}
