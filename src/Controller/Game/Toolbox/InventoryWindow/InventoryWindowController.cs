/*
 * Base for the inventory windows. It relays the view's tool-button clicks and long presses as its
 * own events, while showing and stacking are left to ToolboxWindowController. Subclasses supply
 * the slot contents and can override the protected raise methods to change or intercept what
 * reaches outside subscribers.
 */
using System;
using System.Collections.Generic;
using Planet.Controller.Game.Toolbox.CraftWindow;
using Planet.Controller.Shared.AdsTools;
using Planet.Game.Toolbox.InventoryWindowView;
using Planet.View;
using Planet.View.Shared.ToolButton;
using Uniject.Interface;

namespace Planet.Controller.Game.Toolbox.InventoryWindow
{
    public abstract class InventoryWindowController : ToolboxWindowController, IInventoryWindowController
    {
        private readonly IInventoryWindowView _view;
        /// <summary>
        /// The view's events are bound once here for the controller's lifetime. Each goes through a
        /// private handler into a virtual raise method, so a subclass override sees every click.
        /// </summary>
        protected InventoryWindowController(IViewStack viewStack, IInventoryWindowView view, IAdsToolsController adsToolsController) : base(view, viewStack, adsToolsController)
        {
            _view = view;
            _view.ToolButtonClicked += ViewOnToolButtonClicked;
            _view.ToolButtonLongPressed += ViewOnToolButtonLongPressed;
        }

        public event Action<IToolButton> ToolButtonClicked;
        public event Action<IToolButton> ToolButtonLongPressed;
        public void ResetPosition()
        {
            _view.ResetPosition();
        }

        /// <summary>
        /// Clears the click subscribers before delegating the rest of the release to the base
        /// class.
        /// </summary>
        public override IList<IReleasable> Release()
        {
            ToolButtonClicked = null;
            return base.Release();
        }

        private void ViewOnToolButtonClicked(IToolButton toolButton)
        {
            OnToolButtonClicked(toolButton);
        }
        private void ViewOnToolButtonLongPressed(IToolButton toolButton)
        {
            OnToolButtonLongPressed(toolButton);
        }
        protected virtual void OnToolButtonClicked(IToolButton toolButton)
        {
            Action<IToolButton> handler = ToolButtonClicked;
            if (handler != null)
                handler(toolButton);
        }
        protected virtual void OnToolButtonLongPressed(IToolButton obj)
        {
            var handler = ToolButtonLongPressed;
            if (handler != null) handler(obj);
        }
    }
}
