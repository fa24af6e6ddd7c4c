/*
 * Thin controller around a random button view. It pushes text, animation time and an optional
 * anchor into the view, and re-raises the view's click as its own Clicked event. Release detaches
 * all subscribers and hands the view back for release.
 */
using System;
using System.Collections.Generic;
using Planet.View;
using Planet.View.Shared.RandomButton;
using Planet.Tools.NGUIExtensions;
using Uniject.Interface;

namespace Planet.Controller.Shared.RandomButton
{
    class RandomButtonController: ViewController, IRandomButtonController
    {
        private IRandomButtonView _view;

        public RandomButtonController(IRandomButtonView view) : base(view)
        {
            _view = view;
            _view.Clicked += ViewOnClicked;
        }

        public event Action Clicked;

        /// <summary>
        /// The view gets the text and animation seconds on every call, but the anchor changes only
        /// when one is given, so a null anchor keeps the current placement.
        /// </summary>
        public void SetParameters(string text, int animationSeconds = 0, AnchorAdvanced anchorAdvanced = null)
        {
            _view.SetParameters(text, animationSeconds);
            if (anchorAdvanced != null)
            {
                _view.SetAnchor(anchorAdvanced);
            }
        }

        /// <summary>
        /// Subscribers are cleared before the base release runs. The view is added to the list and
        /// the field is nulled, so the controller must not be used after this.
        /// </summary>
        public override IList<IReleasable> Release()
        {
            Clicked = null;
            var released = base.Release();
            released.Add(_view);
            _view = null;
            return released;
        }

        private void ViewOnClicked()
        {
            OnClicked();
        }

        private void OnClicked()
        {
            // The delegate is copied to a local so a handler that unsubscribes during the call
            // cannot null it between the check and the call.
            var handler = Clicked;
            if (handler != null)
            {
                handler();
            }
        }
    }
}
