/*
 * Base class for HUD widget views that measures the widget once its layout first changes. The
 * constructor subscribes WidgetOnChange to the widget's onChange. The first change unsubscribes
 * that handler, stores the widget's rect in DeadArea, raises Ready and, unless a subclass cleared
 * SetAnchorNull, detaches the widget's anchor. Release drops all Ready subscribers before the base
 * release runs.
 */
using Planet.Service.Localization;
using Planet.Tools.Extensions;
using Planet.Tools.NGUIExtensions;
using Planet.View.Game.HUD;
using System;
using System.Collections.Generic;
using Uniject;
using Uniject.Impl;
using Uniject.Interface;
using UnityEngine;

namespace Planet.View.Game.HUD
{
    internal abstract class WidgetView : View, IWidgetView
    {
        public event Action Ready;

        public Rect DeadArea { get; protected set; }

        protected bool DropWidgetsAnchor
        {
            get { return _dropWidgetsAnchor; }
            set { _dropWidgetsAnchor = value; }
        }

        protected bool SetAnchorNull { get; set; }

        public UIWidget Widget
        {
            get { return _widget; }
        }

        [Specify] private UIWidget _widget;

        private bool _dropWidgetsAnchor = true;

        protected WidgetView(TestableGameObject obj, ILocalizationService localizationService) :
            base(obj, localizationService)
        {
            SetAnchorNull = true;
            // Subscribing in the constructor means the first layout change after construction runs
            // the one-time setup in WidgetOnChange.
            _widget.onChange += WidgetOnChange;
        }

        public override IList<IReleasable> Release()
        {
            Ready = null;

            return base.Release();
        }

        public void SetAnchor(AnchorAdvanced anchor)
        {
            _widget.SetAnchorAdvanced(anchor);
        }

        public virtual void SetAnchor(UIWidget parent)
        {
            _widget.SetAnchor(parent.cachedTransform);
        }

        public virtual void SetScale(float scale)
        {
            this.SetLocalScale(scale);
        }

        protected virtual void OnReady()
        {
            // Copying the delegate to a local means a handler removed between the null check and
            // the call cannot cause a null invoke.
            var handler = Ready;
            if (handler != null)
                handler.Invoke();
        }

        protected virtual void WidgetOnChange()
        {
            // Unsubscribing first makes the handler one-shot, so later size changes neither
            // recompute DeadArea nor raise Ready again.
            _widget.onChange -= WidgetOnChange;

            DeadArea = NGUIExtensions.GetWidgetRect(_widget);

            OnReady();

            // The anchor is cleared only after DeadArea has been measured with the anchor still
            // applied.
            if (SetAnchorNull)
                _widget.SetAnchor((Transform)null);
        }
    }
}
