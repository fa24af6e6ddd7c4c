/*
 * Adapts the AppodealAd singleton to the AbstractAdsProvider contract, with one key serving
 * banner, fullscreen and rewarded ads and a banner position picked from the offset direction.
 * Initialize is expected before StartSession, since StartSession hands the SDK the key that
 * Initialize stored. StartSession spawns the agent object if it is missing, starts the SDK and
 * attaches handlers that turn SDK events into the base class notifications. The show, hide and
 * preload calls forward to the SDK at the chosen position. The Is...Ready properties query the SDK
 * on every read instead of tracking events.
 */
using Planet.Enums;
using Planet.Tools;
using UnityEngine;

namespace Planet.Ads
{
    public class AppodealAdapter : AbstractAdsProvider
    {
        /// <summary>
        /// Position used by every banner call here (ready check, show, hide and preload); it stays
        /// Top until Initialize maps a direction.
        /// </summary>
        private AppodealAd.BannerPosition _bannerPosition;

        public AppodealAdapter()
        {
            BannerId = "YOUR_APPODEAL_APP_KEY";
            FullscreenId = "YOUR_APPODEAL_APP_KEY";

            _bannerPosition = AppodealAd.BannerPosition.Top;
        }

        public override void Initialize(string bannerId, OffsetDirection direction)
        {
            // The banner key doubles as the fullscreen key, and StartSession hands FullscreenId to
            // the SDK, so this single value is the key the session starts with.
            FullscreenId = bannerId;
            base.Initialize(bannerId, direction);

            switch (direction)
            {
                case OffsetDirection.Top:
                    _bannerPosition = AppodealAd.BannerPosition.Top;
                    break;
                case OffsetDirection.Bottom:
                    _bannerPosition = AppodealAd.BannerPosition.Bottom;
                    break;
                // Any other direction only logs, and _bannerPosition keeps its previous value,
                // which is Top from the constructor on a first call.
                default:
                {
                    SLogger.LogError(SLogger.LogComponents.Ads,
                        string.Format("Incompatible OffsetDirection: {0}", direction));
                    break;
                }
            }
        }

        /// <summary>
        /// Setting this id writes both fields, which keeps the banner and fullscreen keys equal in
        /// the same way Initialize does.
        /// </summary>
        public override string FullscreenAdId
        {
            set
            {
                BannerId = value;
                FullscreenId = value;
            }
        }

        /// <summary>
        /// Read straight from the SDK singleton on each access, which is why OnFullscreenLoaded
        /// only logs and stores nothing.
        /// </summary>
        public override bool IsFullscreenAdsReady
        {
            get { return AppodealAd.Instance().IsFullscreenReady; }
        }

        public override bool IsRewardedAdsReady
        {
            get { return AppodealAd.Instance().IsRewardedAdsReady; }
        }

        public override bool IsBannerAdsReady
        {
            get { return AppodealAd.Instance().IsBannerAdsReady(_bannerPosition); }
        }

        public override void StartSession(bool isTestMode, Gender gender, int age, long userId)
        {
            SLogger.Log(SLogger.LogComponents.Ads, () => "AppodealAd - StartSession. ");

            // With no ad types enabled, the SDK is not initialized and no handlers are attached,
            // so no ad events arrive for this session.
            if (EnabledAdsTypes == AdsType.None)
            {
                SLogger.LogError(SLogger.LogComponents.Ads, "Appodeal enabled ads types is None. This shoudn't happen.");
                return;
            }

            // The agent is created from the Resources prefab only when no object with that name
            // exists, so repeated sessions reuse one agent.
            if (GameObject.Find("AppodealAdAgent") == null)
            {
                UnityEngine.Object.Instantiate(Resources.Load("AppodealAdAgent"));
            }

            // FullscreenId is the key passed here, and Initialize and the FullscreenAdId setter
            // keep it equal to BannerId.
            AppodealAd.Instance().Initialize(FullscreenId, isTestMode, EnabledAdsTypes, gender, age, userId);

            // Handlers are removed before they are added, so a second session attaches each only once.
            AppodealAd.Instance().FullscreenLoaded -= OnFullscreenLoaded;
            AppodealAd.Instance().FullscreenFailedToLoad -= OnFullscreenFailedToLoad;
            AppodealAd.Instance().FullscreenShown -= OnFullscreenShown;
            AppodealAd.Instance().FullscreenClosed -= OnFullscreenClosed;
            AppodealAd.Instance().BannerShown -= OnBannerShown;
            AppodealAd.Instance().BannerLoaded -= OnBannerLoaded;
            AppodealAd.Instance().BannerFailedToLoad -= AppodealOnBannerFailedToLoad;
            AppodealAd.Instance().RewardedShown -= AppodealOnRewardedShown;
            AppodealAd.Instance().RewardedClosed -= AppodealOnRewardedClosed;
            AppodealAd.Instance().RewardedFailedToLoad -= AppodealOnFailedToLoad;

            AppodealAd.Instance().FullscreenLoaded += OnFullscreenLoaded;
            AppodealAd.Instance().FullscreenFailedToLoad += OnFullscreenFailedToLoad;
            AppodealAd.Instance().FullscreenShown += OnFullscreenShown;
            AppodealAd.Instance().FullscreenClosed += OnFullscreenClosed;

            AppodealAd.Instance().BannerShown += OnBannerShown;
            AppodealAd.Instance().BannerLoaded += OnBannerLoaded;
            AppodealAd.Instance().BannerFailedToLoad += AppodealOnBannerFailedToLoad;

            AppodealAd.Instance().RewardedShown += AppodealOnRewardedShown;
            AppodealAd.Instance().RewardedClosed += AppodealOnRewardedClosed;
            AppodealAd.Instance().RewardedFailedToLoad += AppodealOnFailedToLoad;
        }

        private void AppodealOnFailedToLoad()
        {
            OnRewardedAdFailedToLoad();
        }

        private void AppodealOnRewardedClosed()
        {
            OnRewardedAdClosed();
        }

        private void AppodealOnRewardedShown()
        {
            OnRewardedAdDisplayed();
        }

        /// <summary>
        /// The base class is notified first and the failure is logged afterwards.
        /// </summary>
        private void AppodealOnBannerFailedToLoad()
        {
            OnBannerAdFailedToLoad();

            SLogger.Log(SLogger.LogComponents.Ads, () => "AppodealAd - failed to load banner. ");
        }

        /// <summary>
        /// A loaded banner is reported to the base class as ready; showing it is a separate step
        /// reported by OnBannerShown.
        /// </summary>
        private void OnBannerLoaded()
        {
            SLogger.Log(SLogger.LogComponents.Ads, () => "AppodealAd - Received banner ad");
            OnBannerAdsReady();
        }

        private void OnBannerShown()
        {
            SLogger.Log(SLogger.LogComponents.Ads, () => "AppodealAd - OnBannerShown");
            OnBannerAdDisplayed();
        }

        private void OnFullscreenClosed()
        {
            OnFullscreenAdDismissed();
        }

        private void OnFullscreenShown()
        {
            OnFullscreenAdDisplayed();
        }

        private void OnFullscreenFailedToLoad()
        {
            OnFullscreenAdFailedToLoad();

            SLogger.Log(SLogger.LogComponents.Ads, () => "AppodealAd - Failed To Receive Ad Interstitial");
        }

        /// <summary>
        /// Only logs, because fullscreen readiness is read from the SDK in IsFullscreenAdsReady
        /// rather than stored on this event.
        /// </summary>
        private void OnFullscreenLoaded()
        {
            SLogger.Log(SLogger.LogComponents.Ads, () => "AppodealAd - Received Ad Interstitial");
        }

        /// <summary>
        /// The SDK shows the banner at the position chosen by Initialize, and then the base
        /// implementation runs.
        /// </summary>
        public override void DisplayBannerAds()
        {
            AppodealAd.Instance().ShowBannderAd(_bannerPosition);

            base.DisplayBannerAds();
        }

        /// <summary>
        /// A refresh is carried out as a new SDK preload at the current banner position.
        /// </summary>
        public override void RefreshBannerAds()
        {
            AppodealAd.Instance().PreloadBannerAd(_bannerPosition);
        }


        public override void PreloadFullscreenAds()
        {
            SLogger.Log(SLogger.LogComponents.Ads, () => "AppodealAd - Preloading FullscreenAds");
            AppodealAd.Instance().PreloadFullscreenAd();
        }

        public override void DisplayFullscreenAds()
        {
            AppodealAd.Instance().ShowFullscreenAd();
        }

        public override void DisplayRewardedAds()
        {
            AppodealAd.Instance().ShowRewardedAd();
        }
        

        /// <summary>
        /// Hides at the same position the banner was shown at, and then calls the base
        /// implementation.
        /// </summary>
        public override void HideBannerAds()
        {
            AppodealAd.Instance().HideBanner(_bannerPosition);

            base.HideBannerAds();
        }

        public override void EndSession()
        {
        }
    }
}
