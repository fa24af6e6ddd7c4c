/*
 * Shows a screenshot texture in an input window with ads off. When the view closes, it forwards
 * the pressed button, the entered message and the texture to a single subscriber.
 */
using System;
using Planet.Controller.Shared.AdsTools;
using Planet.Controller.Shared.Windows.InputWindow;
using Planet.Enums.View;
using Planet.View;
using Planet.View.Shared.Windows.ScreenshotWindow;
using UnityEngine;

namespace Planet.Controller.Shared.Windows.ScreenshotWindow
{
    internal class ScreenshotWindowController : InputWindowController, IScreenshotWindowController
    {
        public ScreenshotWindowController(IViewStack viewStack, IScreenshotWindowView view,
            IModalViewStack modalViewStack, IAdsToolsController adsToolsController)
            : base(viewStack, view, modalViewStack, adsToolsController)
        {
            View.Closed += ViewOnClosed;
        }

        protected override bool ShowAds
        {
            get { return false; }
        }

        /// <summary>
        /// Casts the base view to the screenshot view on each access; the constructor subscribes
        /// through it, so the view passed in must be of that type.
        /// </summary>
        public new IScreenshotWindowView View
        {
            get { return (IScreenshotWindowView)base.View; }
        }

        private Action<WindowButtonType, string, Texture2D> _closed;

        /// <summary>
        /// Adding a handler replaces the previous one, so only the last subscriber gets the result.
        /// </summary>
        public new event Action<WindowButtonType, string, Texture2D> Closed
        {
            add
            {
                _closed = null;
                _closed += value;
            }
            remove { _closed -= value; }
        }

        public void Show(Texture2D texture)
        {
            View.SetParameters(texture);
            ShowView(true);
        }

        private void ViewOnClosed(WindowButtonType buttonType, string message, Texture2D texture)
        {
            // Passes the view's result straight through to the subscriber.
            OnClosed(buttonType, message, texture);
        }

        private void OnClosed(WindowButtonType buttonType, string message, Texture2D texture)
        {
            if (_closed != null)
            {
                _closed(buttonType, message, texture);
            }
        }
    }
}
