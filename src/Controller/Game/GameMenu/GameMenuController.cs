using System;
using System.Collections.Generic;
using Planet.Enums.View;
using Planet.View.Game.GameMenu;
using Uniject.Interface;

namespace Planet.Controller.Game.GameMenu
{
    /// <summary>
    /// In-game menu: a pressed button closes the menu and is reported through Closed. Escape, or
    /// a close that is not forced, reports Back.
    /// </summary>
    public abstract class GameMenuController : ViewController, IGameMenuController
    {
        private IGameMenuView _view;

        protected GameMenuController(IGameMenuView view) : base(view)
        {
            _view = view;
            _view.ButtonClicked += ViewOnButtonClicked;
            _view.EscapePressed += ViewOnEscapePressed;
        }

        public event Action<GameMenuButtonType> Closed;

        /// <summary>
        /// A forced close hides the menu without a report, for a HUD that closes as a whole.
        /// </summary>
        public override void Close(bool forcibly = false)
        {
            bool wasShown = IsShown;
            base.Close(forcibly);
            if (wasShown && !forcibly)
            {
                OnClosed(GameMenuButtonType.Back);
            }
        }

        public override IList<IReleasable> Release()
        {
            IList<IReleasable> releasable = base.Release();
            _view.ButtonClicked -= ViewOnButtonClicked;
            _view.EscapePressed -= ViewOnEscapePressed;
            releasable.Add(_view);
            Closed = null;
            return releasable;
        }

        private void ViewOnButtonClicked(GameMenuButtonType buttonType)
        {
            base.Close();
            OnClosed(buttonType);
        }

        private void ViewOnEscapePressed()
        {
            Close();
        }

        private void OnClosed(GameMenuButtonType buttonType)
        {
            if (Closed != null)
            {
                Closed(buttonType);
            }
        }
    }
}
