/*
 * Wraps the ads manager and the ads tools view in one controller. It shows its view on
 * construction, re-raises the manager's banner events and the view's click and dead-area events as
 * its own events, and answers readiness queries by asking the manager. Ads depend on the account:
 * Initialize does nothing once remove-ads has been purchased, and banners need a logged-in
 * account. The close button needs both a logged-in account and the ShowRemoveAds configuration
 * flag. SetBackgroundState and DeadArea store their last value and raise change events only when a
 * new value differs.
 */
namespace Planet.Controller.Shared.AdsTools
{
    using System;

    using UnityEngine;

    using Planet.Ads;
    using Planet.Enums;
    using Planet.Model.Options;
    using Planet.Service.Configuration;
    using Planet.Tools;
    using Planet.Tools.Map;
    using Planet.View.Shared.AdsTools;

    internal sealed class AdsToolsController : ViewController, IAdsToolsController
    {
        private readonly IAccount _account;
        private readonly IAdsManager _adsManager;
        private readonly IConfigurationService _configurationService;
        private readonly IAdsToolsView _view;
        /// <summary>
        /// Last offset passed to SetBackgroundState, starting at 0; passing the same value again is
        /// ignored.
        /// </summary>
        private int _offset;

        public AdsToolsController(
            IAdsToolsView view,
            IAccount account,
            IAdsManager adsManager,
            IConfigurationService configurationService)
            : base(view)
        {
            _view = view;
            _account = account;
            ShowView();
            _view.Clicked += ViewOnClicked;
            _view.DeadAreaChanged += ViewOnDeadAreaChanged;

            _adsManager = adsManager;

            _configurationService = configurationService;
            
            // Manager events stay subscribed for the controller's lifetime, and each is re-raised
            // through its matching On method.
            _adsManager.BannerAdFailedToLoad += AdsManagerOnBannerAdFailedToLoad;
            _adsManager.BannerAdDisplayed += AdsManagerOnBannerAdDisplayed;
            _adsManager.BannerAdHid += AdsManagerOnBannerAdHid;
        }

        public event Action<bool, OffsetDirection> BackgroundStateChanged;
        public event Action<Vector2i> BannerAdDisplayed;
        public event Action BannerAdFailedToLoad;
        public event Action BannerAdHid;
        public event Action Clicked;
        public event Action DeadAreaChanged;

        public bool AdsAvailable
        {
            get
            {
                // True if either a banner ad or a fullscreen ad is ready.
                return (_adsManager.IsReady(AdsType.Banner) || _adsManager.IsReady(AdsType.Fullscreen));
            }
        }

        public bool BannerAdsEnabled
        {
            get
            {
                // Requires both a ready banner and the manager's flag that a banner will be shown.
                return _adsManager.IsReady(AdsType.Banner) && _adsManager.BannerAdWillBeShown;
            }
        }

        public Couple<int, OffsetDirection> BannerConfiguration
        {
            get
            {
                return _adsManager.BannerConfiguration;
            }
        }

        /// <summary>
        /// Changed only by ViewOnDeadAreaChanged, and only when the view reports a different
        /// rectangle.
        /// </summary>
        public Rect DeadArea { get; private set; }

        public bool SkipDisplayingFullscreenAd
        {
            get
            {
                return _adsManager.SkipDisplayingFullscreenAd;
            }

            set
            {
                _adsManager.SkipDisplayingFullscreenAd = value;
            }
        }

        public void HideBanner()
        {
            _adsManager.HideAllBannerAds();
        }

        public void HideCloseButton()
        {
            // Skips hiding when ShowRemoveAds is off, which matches ShowCloseButton never showing
            // the button in that case.
            if (!_configurationService.Configuration.ShowRemoveAds)
            {
                return;
            }

            _view.HideCloseButton();
        }

        public void Initialize(AdsType enabledAdsTypes)
        {
            // Accounts that bought remove-ads never initialize the manager.
            if (_account.RemoveAdsPurchased)
            {
                return;
            }

            _adsManager.Initialize(enabledAdsTypes);
        }

        public bool IsReady(AdsType type)
        {
            return _adsManager.IsReady(type);
        }

        public void SetBackgroundState(int offset, OffsetDirection offsetDirection = OffsetDirection.None)
        {
            if (_offset == offset)
            {
                return;
            }

            _offset = offset;
            _view.SetBackgroundState(offset, offsetDirection);
            // The event reports whether the offset is positive, and its direction comes from the
            // banner configuration rather than from the offsetDirection argument. With no
            // configuration, the direction is None. For example, SetBackgroundState(50, X) with a
            // banner configured for direction D raises (true, D).
            OnBackgroundStateChanged(offset > 0, BannerConfiguration == null ? OffsetDirection.None : BannerConfiguration.Second);
        }

        public void ShowBanner()
        {
            if (_account.IsLoggedIn)
            {
                // Banners are requested only for logged-in accounts; for any other account the
                // call does nothing.
                _adsManager.ShowBannerAd();
            }            
        }

        public void ShowCloseButton(Vector2i screenPosition)
        {
            // Requires both the ShowRemoveAds flag and a logged-in account.
            if (!_configurationService.Configuration.ShowRemoveAds || !_account.IsLoggedIn)
            {
                return;
            }
            
            _view.ShowCloseButton(screenPosition);
        }

        /// <summary>
        /// Does not hide the view or any banner; it only hides the close button and resets the
        /// offset. SetBackgroundState(0) raises BackgroundStateChanged with false only if the
        /// offset was not already 0.
        /// </summary>
        public override void Close(bool forcibly = false)
        {
            HideCloseButton();
            SetBackgroundState(0);
        }

        private void AdsManagerOnBannerAdDisplayed(Vector2i closeButtonCoordinates)
        {
            OnBannerAdDisplayed(closeButtonCoordinates);
        }

        private void AdsManagerOnBannerAdFailedToLoad()
        {
            OnBannerAdFailedToLoad();
        }

        private void AdsManagerOnBannerAdHid()
        {
            OnBannerAdHid();
        }

        private void ViewOnClicked()
        {
            OnClicked();
        }

        private void ViewOnDeadAreaChanged(Rect rect)
        {
            // Equal rectangles are ignored, so DeadAreaChanged fires only on an actual change.
            if (DeadArea == rect)
            {
                return;
            }

            DeadArea = rect;
            OnDeadAreaChanged();
        }

        private void OnBackgroundStateChanged(bool state, OffsetDirection offsetDirection)
        {
            // Each On method copies the handler to a local before the null check, so an
            // unsubscribe between the check and the call cannot leave a null delegate to invoke.
            Action<bool, OffsetDirection> handler = BackgroundStateChanged;
            if (handler != null)
            {
                handler(state, offsetDirection);
            }
        }

        private void OnBannerAdDisplayed(Vector2i closeButtonCoordinates)
        {
            Action<Vector2i> handler = BannerAdDisplayed;
            if (handler != null)
            {
                handler(closeButtonCoordinates);
            }
        }

        private void OnBannerAdFailedToLoad()
        {
            Action handler = BannerAdFailedToLoad;
            if (handler != null)
            {
                handler();
            }
        }

        private void OnBannerAdHid()
        {
            Action handler = BannerAdHid;
            if (handler != null)
            {
                handler();
            }
        }

        private void OnClicked()
        {
            Action handler = Clicked;
            if (handler != null)
            {
                handler();
            }
        }

        private void OnDeadAreaChanged()
        {
            Action handler = DeadAreaChanged;
            if (handler != null)
            {
                handler();
            }
        }
    }
}
