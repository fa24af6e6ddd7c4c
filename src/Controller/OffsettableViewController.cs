/*
 * Keeps a view's layout clear of the banner ad. While shown, the controller listens to the ads
 * controller's banner events and turns each one into an offset: the banner's configured size and
 * side when it displays, and zero when it hides or fails to load. Showing the view and closing a
 * modal over it reapply the current configuration. Events are ignored unless ProcessingEscape is
 * set, and Hide removes the handlers that Subscribe adds.
 */
using Planet.View;
using Planet.Controller.Shared;
using Planet.Controller.Shared.AdsTools;
using Planet.Tools.Map;

namespace Planet.Controller
{
    public abstract class OffsettableViewController : InteractableViewController
    {
        protected OffsettableViewController(IViewStack viewStack, IAdsToolsController adsToolsController, IOffsettableView view)
            : base(viewStack, adsToolsController, view)
        {
            _adsToolsController = adsToolsController;

            ShowsCloseAdsButton = true;
        }

        private readonly IAdsToolsController _adsToolsController;

        private int _offset;
        private Ads.OffsetDirection _offsetDirection;

        /// <summary>
        /// This is true here, so the private SetOffset() does not return early in this class;
        /// subclasses may override it.
        /// </summary>
        protected override bool ShowAds
        {
            get
            {
                return true;
            }
        }
        protected bool ShowsCloseAdsButton { get; set; }

        private void AdsToolsControllerOnBannerAdDisplayed(Vector2i closeButtonPosition)
        {
            if (!ProcessingEscape)
            {
                return;
            }
            // The close-ads button appears over the banner only for controllers that keep
            // ShowsCloseAdsButton true; modal controllers set it false.
            if (ShowsCloseAdsButton)
            {
                _adsToolsController.ShowCloseButton(closeButtonPosition);
            }
            else
            {
                _adsToolsController.HideCloseButton();
            }
            SetOffset();
        }
        private void AdsToolsControllerOnBannerAdFailedToLoad()
        {
            if (!ProcessingEscape)
            {
                return;
            }
            SetOffset(0, Ads.OffsetDirection.None);
            _adsToolsController.HideCloseButton();
        }
        private void AdsToolsControllerOnBannerAdHid()
        {
            if (!ProcessingEscape)
            {
                return;
            }
            SetOffset(0, Ads.OffsetDirection.None);
            _adsToolsController.HideCloseButton();
        }

        public override void Hide()
        {
            AdsToolsController.BannerAdHid -= AdsToolsControllerOnBannerAdHid;
            AdsToolsController.BannerAdDisplayed -= AdsToolsControllerOnBannerAdDisplayed;
            AdsToolsController.BannerAdFailedToLoad -= AdsToolsControllerOnBannerAdFailedToLoad;
            base.Hide();
        }
        public override void OnModalWindowClosed()
        {
            base.OnModalWindowClosed();
            SetOffset();
        }
        public override void ShowView(bool nonStackable)
        {
            // A second ShowView on a view that is already shown does nothing, so the handlers are
            // not subscribed twice.
            if (View.IsShown)
            {
                return;
            }
            Subscribe();
            base.ShowView(nonStackable);
            SetOffset();
        }
        protected void SetOffset(int offset, Ads.OffsetDirection offsetDirection = Ads.OffsetDirection.None)
        {
            // While banners are enabled, a request for zero offset is ignored, so a hid or
            // failed-to-load event leaves the layout unchanged.
            if (offset == 0 && ShowAds && AdsToolsController.BannerAdsEnabled)
            {
                return;
            }
            _adsToolsController.SetBackgroundState(offset, offsetDirection);
            // The background state is set on every call that gets this far, but the view is
            // updated only when the offset changes.
            if (offset == _offset)
            {
                return;
            }
            _offset = offset;
            // The direction is kept when the offset drops to zero: (50, d) followed by (0, None)
            // passes (0, d) to the view.
            if (offset > 0)
            {
                _offsetDirection = offsetDirection;
            }
            ((IOffsettableView)View).SetOffset(offset, _offsetDirection);
        }
        protected void Subscribe()
        {
            AdsToolsController.BannerAdHid += AdsToolsControllerOnBannerAdHid;
            AdsToolsController.BannerAdDisplayed += AdsToolsControllerOnBannerAdDisplayed;
            AdsToolsController.BannerAdFailedToLoad += AdsToolsControllerOnBannerAdFailedToLoad;
        }
        private void SetOffset()
        {
            if (!ShowAds)
            {
                return;
            }
            if (AdsToolsController.BannerAdsEnabled && AdsToolsController.BannerConfiguration != null)
            {
                SetOffset(AdsToolsController.BannerConfiguration.First, AdsToolsController.BannerConfiguration.Second);
            }
            else
            {
                SetOffset(0, Ads.OffsetDirection.None);
            }
        }
    }
}
