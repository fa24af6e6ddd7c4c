/*
 * Wraps an IWidgetView and relays its readiness as the Ready event. When the view signals Ready,
 * the controller marks itself ready and notifies its subscribers. A subscriber added after that
 * point is not called at once. Instead, a one-shot StateChanged hook raises Ready for all
 * subscribers the next time the view becomes enabled.
 */
namespace Planet.Controller.Game.HUD
{
    using Planet.View.Game.HUD;
    using Planet.Tools.NGUIExtensions;
    using System.Collections.Generic;
    using UnityEngine;
    using Uniject.Interface;
    using System;

    public abstract class WidgetController : ViewController, IWidgetController
    {
        #region fields

        private bool _isReady;
        private IWidgetView _view;

        #endregion

        #region events

        public event Action Ready
        {
            // For a late subscriber, the hook is removed and then added, so StateChanged keeps
            // only one handler.
            add
            {
                _ready += value;
                if (_isReady)
                {
                    _view.StateChanged -= ViewOnStateChanged;
                    _view.StateChanged += ViewOnStateChanged;
                }
            }
            remove
            {
                _ready -= value;
            }
        }

        private event Action _ready;

        #endregion

        #region constructors

        protected WidgetController(IWidgetView view)
            : base(view)
        {
            _view = view;
            view.Ready += BaseHUDViewOnReady;
        }

        #endregion

        #region properties

        public Rect DeadArea { get { return _view.DeadArea; } }

        public UIWidget Widget { get { return _view.Widget; } }

        #endregion

        #region interface methods

        public override IList<IReleasable> Release()
        {
            // Subscribers are dropped before release, and the view is handed to the caller to
            // release.
            _ready = null;
            var releasable = base.Release();
            releasable.Add(_view);
            _view = null;
            return releasable;
        }

        public void SetAnchor(AnchorAdvanced anchorAdvanced)
        {
            _view.SetAnchor(anchorAdvanced);
        }

        public void SetAnchor(UIWidget parent)
        {
            _view.SetAnchor(parent);
        }

        public void SetScale(float scale)
        {
            _view.SetScale(scale);
        }

        #endregion

        #region methods

        private void BaseHUDViewOnReady()
        {
            _isReady = true;
            OnReady();
        }

        /// <summary>
        /// Unhooks itself on any state change; a disabled change therefore drops the hook until
        /// someone subscribes to Ready again.
        /// </summary>
        private void ViewOnStateChanged(bool enabled)
        {
            _view.StateChanged -= ViewOnStateChanged;
            if (enabled)
                OnReady();
        }

        protected void OnReady()
        {
            var handler = _ready;
            if (handler != null)
                handler();
        }

        #endregion
    }
}
