/*
 * Base for toolbox sub-window controllers: it passes the view, view stack and ads controller to
 * the offsettable base, keeps the view so Release can hand it back for release, and marks setup as
 * done through Initialize.
 */
using System.Collections.Generic;
using Planet.Controller.Shared.AdsTools;
using Planet.View.Game.Toolbox;
using Planet.View;
using Uniject.Interface;

namespace Planet.Controller.Game.Toolbox.CraftWindow
{
    public class ToolboxWindowController : OffsettableViewController, IToolboxWindowController
    {
        private readonly IToolboxViewBase _view;

        protected ToolboxWindowController(IToolboxViewBase view, IViewStack viewStack, IAdsToolsController adsToolsController)
                : base(viewStack, adsToolsController, view)
        {
            _view = view;
        }

        protected bool Initialized { get; set; }

        protected override bool ShowAds
        {
            get
            {
                // && binds tighter than ||, so this is true when banner ads are disabled, or when
                // a banner configuration exists and the base also returns true.
                return AdsToolsController.BannerConfiguration != null && base.ShowAds || !AdsToolsController.BannerAdsEnabled;
            }
        }

        public override IList<IReleasable> Release()
        {
            var list = base.Release();
            list.Add(_view);
            return list;
        }

        public virtual void Initialize()
        {
            Initialized = true;
        }
    }
}
