/*
 * Adapts the MmediaAd SDK and its MmediaAdAgent scene object to AbstractAdsProvider, with separate
 * banner and interstitial ids pushed into the agent. StartSession creates the agent if needed,
 * attaches handlers to the agent's static events and schedules a first banner preload through the
 * delayed launcher. Banner state lives in two flags: a load started by PreloadBanner marks the
 * received banner as held, and DisplayBannerAds then shows it; otherwise DisplayBannerAds starts a
 * direct load. A failed banner load reschedules PreloadBanner, and each interstitial display
 * requests the next interstitial at once.
 */
using Planet.Controller;
using Planet.Controller.Network;
using Planet.Enums;
using Planet.Tools;
using UnityEngine;

namespace Planet.Ads
{
    public class MmediaAdapter : AbstractAdsProvider
    {
        /// <summary>
        /// Runs PreloadBanner after a delay; calling StopAll on it clears any pending retries
        /// before a new one is queued.
        /// </summary>
        private readonly IDelayedStartLauncher _delayedStartLauncher;
        private MmediaAd.AdLayout _bannerPosition;
        /// <summary>
        /// True only when the last received banner came from PreloadBanner and has not been shown
        /// yet; DisplayBannerAds consumes it.
        /// </summary>
        private bool _bannerPreloaded;
        /// <summary>
        /// Records which kind of load is in flight: true for PreloadBanner and false for the direct
        /// load in DisplayBannerAds. MmediaAdAgentOnReceiveAd reads it when the banner arrives.
        /// </summary>
        private bool _isPreloadingBanner;
        /// <summary>
        /// Delay handed to the launcher for the retry after a banner load fails; StartSession uses
        /// 1000 for the first preload instead.
        /// </summary>
        private int _preloadInterval = 30000;

        public MmediaAdapter(IDelayedStartLauncher delayedStartLauncher)
        {
            _delayedStartLauncher = delayedStartLauncher;
            BannerId = "YOUR_MMEDIA_BANNER_APID";
            FullscreenId = "YOUR_MMEDIA_INTERSTITIAL_APID";
        }

        public override void Initialize(string bannerId, OffsetDirection direction)
        {
            base.Initialize(bannerId, direction);

            switch (direction)
            {
                case OffsetDirection.Top:
                    _bannerPosition = MmediaAd.AdLayout.Top;
                    break;
                case OffsetDirection.Bottom:
                    _bannerPosition = MmediaAd.AdLayout.Bottom;
                    break;
                default:
                {
                    SLogger.LogError(SLogger.LogComponents.Ads,
                        string.Format("Incompatible OffsetDirection: {0}", direction));
                    break;
                }
            }

            // The agent, found by name, holds the ids it loads with; if it does not exist yet,
            // StartSession sets the ids when it creates it.
            if (GameObject.Find("MmediaAdAgent") != null)
            {
                GameObject.Find("MmediaAdAgent").GetComponent<MmediaAdAgent>().bannerApIdAndroid = BannerId;
            }
        }

        public override string FullscreenAdId
        {
            set
            {
                FullscreenId = value;
                // A live agent is kept in sync; if none exists, StartSession copies FullscreenId
                // into the agent when it creates it.
                if (GameObject.Find("MmediaAdAgent") != null)
                {
                    GameObject.Find("MmediaAdAgent").GetComponent<MmediaAdAgent>().interstitialApIdAndroid
                        = FullscreenId;
                }
            }
        }

        private void PreloadBanner()
        {
            SLogger.Log(SLogger.LogComponents.Ads, () => "PreloadBanner - LoadBannerAd");
            // Set before the load so that MmediaAdAgentOnReceiveAd marks the result as a preloaded
            // banner.
            _isPreloadingBanner = true;
            MmediaAd.Instance().LoadBannerAd(MmediaAd.BannerAdType.SmartBanner, _bannerPosition, true);
        }

        /**
         *
         * MmediaAdAgent events listeners
         * 
         * **/

        private void MmediaAdAgentOnAdShown()
        {
            SLogger.Log(SLogger.LogComponents.Ads, () => "Mmedia - MmediaAdAgentOnAdShown");
            OnBannerAdDisplayed();
        }

        private void MmediaAdAgentOnDismissScreen()
        {
            SLogger.Log(SLogger.LogComponents.Ads, () => "Mmedia - Banner ad Dismissed");
        }

        private void MmediaAdAgentOnFailedToReceiveAd(string err)
        {
            // The failure is reported to the base class only when a banner was ready, so failures
            // after the first one do not notify again.
            if (IsBannerAdsReady)
            {
                IsBannerAdsReady = false;
                OnBannerAdFailedToLoad();
            }

            // Drops any held banner and replaces all pending retries with a single new
            // PreloadBanner after _preloadInterval, so repeated failures do not stack retries.
            _bannerPreloaded = false;
            _delayedStartLauncher.StopAll();
            _delayedStartLauncher.PerformAction(PreloadBanner, _preloadInterval, true);

            SLogger.Log(SLogger.LogComponents.Ads, () => "Mmedia - failed to load banner. Error: " + err);
        }

        private void MmediaAdAgentOnHideFullscreenAds()
        {
            OnFullscreenAdDismissed();
        }

        private void MmediaAdAgentOnOnFailedToReceiveAdInterstitial(string err)
        {
            SLogger.Log(SLogger.LogComponents.Ads, () => "MmediaAdAgent - Failed To Receive Ad Interstitial: " + err);

            // Either error text means an ad is already available, so readiness becomes true; for
            // example, an error containing "ad already cached" yields true, and any other text
            // leaves it false. The failure notification below fires in every case.
            IsFullscreenAdsReady = err.Contains("Previously fetched ad exists in the playback queue");
            if (!IsFullscreenAdsReady)
            {
                IsFullscreenAdsReady = err.Contains("ad already cached");
            }

            OnFullscreenAdFailedToLoad();
        }

        private void MmediaAdAgentOnOnReceiveAdInterstitial()
        {
            SLogger.Log(SLogger.LogComponents.Ads, () => "MmediaAdAgent - Received Ad Interstitial");
            IsFullscreenAdsReady = true;
        }

        private void MmediaAdAgentOnPresentScreen()
        {
            SLogger.Log(SLogger.LogComponents.Ads, () => "Mmedia - Banner ad Displayed");
        }

        private void MmediaAdAgentOnReceiveAd()
        {
            IsBannerAdsReady = true;
            // Example: StartSession schedules PreloadBanner, which sets _isPreloadingBanner true,
            // and this line then sets _bannerPreloaded true, so the next DisplayBannerAds only
            // calls ShowBannerAd. After a direct load from DisplayBannerAds the flag is false and
            // the banner is not held.
            _bannerPreloaded = _isPreloadingBanner;
            OnBannerAdsReady();

            SLogger.Log(SLogger.LogComponents.Ads, () => "Mmedia - Received banner ad");
        }

        private void MmediaAdAgentOnShowFullscreenAds()
        {
            OnFullscreenAdDisplayed();
        }

        /**
         *
         * Panel events listeners
         * 
         * **/

        public override void DisplayBannerAds()
        {
            SLogger.Log(SLogger.LogComponents.Ads, () => "Showing Mmedia banner ads");
            try
            {
                // A held banner is shown and the flag is cleared so it is not shown twice;
                // otherwise a direct load starts, and its arrival will not be marked as preloaded.
                if (_bannerPreloaded)
                {
                    MmediaAd.Instance().ShowBannerAd();
                    _bannerPreloaded = false;
                }
                else
                {
                    SLogger.Log(SLogger.LogComponents.Ads,
                        () => "DisplayBannerAds - banner is not preloaded. LoadBannerAd");
                    _isPreloadingBanner = false;
                    MmediaAd.Instance().LoadBannerAd(MmediaAd.BannerAdType.SmartBanner, _bannerPosition, false);
                }
            }
            catch (System.Exception ex)
            {
                SLogger.LogError(ex.ToString());
            }

            // Runs whether or not the SDK call threw, since the catch above only logs the
            // exception.
            base.DisplayBannerAds();
        }

        public override void DisplayFullscreenAds()
        {
            SLogger.Log(SLogger.LogComponents.Ads, () => "Showing Mmedia interstitial ads");
            MmediaAd.Instance().ShowInterstitialAd();
            // Requests the next interstitial right after showing one; PreloadFullscreenAds sets
            // readiness false until MmediaAdAgentOnOnReceiveAdInterstitial sets it true again.
            PreloadFullscreenAds();
        }

        public override void DisplayRewardedAds()
        {
        }

        public override void EndSession()
        {
            // Only the agent object is destroyed; the static event handlers stay attached, and the
            // next StartSession replaces them.
            if (GameObject.Find("MmediaAdAgent") != null)
            {
                Object.Destroy(GameObject.Find("MmediaAdAgent"));
            }
        }

        public override void HideBannerAds()
        {
            MmediaAd.Instance().DestroyBannerAd();
            base.HideBannerAds();
        }

        public override void PreloadFullscreenAds()
        {
            IsFullscreenAdsReady = false;
            MmediaAd.Instance().LoadInterstitialAd(true);
        }

        public override void RefreshBannerAds()
        {
            MmediaAd.Instance().RefreshBannerAd();
        }

        public override void StartSession(bool isTestMode, Gender gender,  int age, long userId)
        {
            // Readiness starts false in each session and becomes true only through the
            // interstitial events.
            IsFullscreenAdsReady = false;
            if (GameObject.Find("MmediaAdAgent") == null)
            {
                // An agent created here takes its banner and interstitial ids from the current
                // fields; an agent that already exists keeps the ids already set on it.
                Object obj = UnityEngine.Object.Instantiate(Resources.Load("MmediaAdAgent"));
                ((GameObject) obj).GetComponent<MmediaAdAgent>().bannerApIdAndroid = BannerId;
                ((GameObject) obj).GetComponent<MmediaAdAgent>().interstitialApIdAndroid = FullscreenId;
            }

            // These events are static on MmediaAdAgent. Each StartSession removes the old handlers
            // before adding them again, so each handler is attached only once.
            MmediaAdAgent.OnReceiveAdInterstitial -= MmediaAdAgentOnOnReceiveAdInterstitial;
            MmediaAdAgent.OnFailedToReceiveAdInterstitial -= MmediaAdAgentOnOnFailedToReceiveAdInterstitial;
            MmediaAdAgent.OnPresentScreenInterstitial -= MmediaAdAgentOnShowFullscreenAds;
            MmediaAdAgent.OnDismissScreenInterstitial -= MmediaAdAgentOnHideFullscreenAds;
            MmediaAdAgent.OnAdShown -= MmediaAdAgentOnAdShown;
            MmediaAdAgent.OnReceiveAd -= MmediaAdAgentOnReceiveAd;
            MmediaAdAgent.OnFailedToReceiveAd -= MmediaAdAgentOnFailedToReceiveAd;
            MmediaAdAgent.OnPresentScreen -= MmediaAdAgentOnPresentScreen;
            MmediaAdAgent.OnDismissScreen -= MmediaAdAgentOnDismissScreen;

            MmediaAdAgent.OnReceiveAdInterstitial += MmediaAdAgentOnOnReceiveAdInterstitial;
            MmediaAdAgent.OnFailedToReceiveAdInterstitial += MmediaAdAgentOnOnFailedToReceiveAdInterstitial;
            MmediaAdAgent.OnPresentScreenInterstitial += MmediaAdAgentOnShowFullscreenAds;
            MmediaAdAgent.OnDismissScreenInterstitial += MmediaAdAgentOnHideFullscreenAds;

            MmediaAdAgent.OnAdShown += MmediaAdAgentOnAdShown;
            MmediaAdAgent.OnReceiveAd += MmediaAdAgentOnReceiveAd;
            MmediaAdAgent.OnFailedToReceiveAd += MmediaAdAgentOnFailedToReceiveAd;
            MmediaAdAgent.OnPresentScreen += MmediaAdAgentOnPresentScreen;
            MmediaAdAgent.OnDismissScreen += MmediaAdAgentOnDismissScreen;

            // The first banner preload is scheduled with delay 1000 rather than run now; later
            // preloads come from the retry after a failure.
            _delayedStartLauncher.PerformAction(PreloadBanner, 1000, true);
        }
    }
}
