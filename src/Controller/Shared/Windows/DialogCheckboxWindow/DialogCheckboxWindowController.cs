/*
 * Dialog window with a checkbox, built on the shared dialog controller. Two preset methods fill
 * title, message, checkbox label and button texts and then show the window. When the view closes,
 * the base handling runs first, then the single Closed subscriber gets the pressed button and the
 * checkbox state.
 */
using System;
using Planet.Controller.Shared.AdsTools;
using Planet.Controller.Shared.Windows.DialogWindow;
using Planet.Enums;
using Planet.Enums.View;
using Planet.View;
using Planet.View.Shared.Windows.DialogCheckboxWindow;
using UnityEngine;

namespace Planet.Controller.Shared.Windows.DialogCheckboxWindow
{
    public class DialogCheckboxWindowController : DialogWindowController, IDialogCheckboxWindowController
    {
        private readonly IDialogCheckboxWindowView _view;
        private Action<WindowButtonType, bool> _closed;

        public DialogCheckboxWindowController(IViewStack viewStack, IDialogCheckboxWindowView view, IModalViewStack modalViewStack, IAdsToolsController adsToolsController)
            : base(viewStack, view, modalViewStack, adsToolsController)
        {
            _view = view;
        }

        /// <summary>
        /// Adding a handler replaces any existing one, so only the latest subscriber is notified.
        /// </summary>
        public event Action<WindowButtonType, bool> Closed
        {
            add
            {
                _closed = null;
                _closed += value;
            }
            remove
            {
                _closed -= value;
            }
        }

        public void ShowChangesRollbackDialog(string ttlValue)
        {
            // The time value passed in is inserted into the localized rollback message through its
            // format placeholder.
            _view.SetParameters(LangResources.Messages.ChangesRollback,
                string.Format(LangResources.Messages.ChangesRollbackMessage, ttlValue),
                LangResources.Messages.NeverShown, LangResources.ChunkRent.RentChunk, LangResources.Windows.Cancel);
            ShowView();
        }

        public void ShowSpawnZoneSurvivalRestrictionDialog()
        {
            // This dialog uses OK and Cancel, while the rollback dialog uses the rent-chunk text
            // for its positive button.
            _view.SetParameters(LangResources.ChunkRent.SpawnZoneBuild, LangResources.Messages.ArrowDescriptionSurvival,
                LangResources.Messages.NeverShown, LangResources.Windows.Ok, LangResources.Windows.Cancel);
            ShowView();
        }

        protected virtual void OnClosed(WindowButtonType windowButtonType, bool value)
        {
            var handler = _closed;
            if (handler != null)
            {
                handler(windowButtonType, value);
            }
        }

        protected override void ViewOnClosed(WindowButtonType windowButtonType)
        {
            base.ViewOnClosed(windowButtonType);
            // The checkbox value is read after the base close has run, so the view must still
            // report it at that point.
            OnClosed(windowButtonType, _view.Value);
        }
    }
}
