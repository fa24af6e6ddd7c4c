/*
 * Declares the ads contract with no implementation: a session and an ad type set things up, show
 * and hide methods return nothing, and banner, fullscreen and rewarded outcomes arrive through the
 * events.
 */
using System;
using Planet.Enums;
using Planet.Tools;
using Planet.Tools.Map;

namespace Planet.Ads
{
	/// <summary>
	/// Chooses an ad network from the downloaded configuration and shows banner, fullscreen and
	/// rewarded ads through it.
	/// </summary>
	public interface IAdsManager
	{
		event Action<Vector2i> BannerAdDisplayed;
		event Action BannerAdFailedToLoad;
		event Action BannerAdHid;
		event Action FullscreenAdDismissed;
		event Action FullscreenAdDisplayed;
		event Action RewardedAdClosed;
		event Action RewardedAdDisplayed;
		event Action RewardedAdFailedToLoad;

		bool BannerAdWillBeShown { get; }
		Couple<int, OffsetDirection> BannerConfiguration { get; }
		bool SkipDisplayingFullscreenAd { get; set; }

		void DisableAds();
		void DisableRewarded();
		void HideAllBannerAds();
		void Initialize(AdsType adsType);
		bool IsFullscreenAdCachedForLocation(LocationType location);
		bool IsReady(AdsType type);
		/// <summary>
		/// Both location-taking show methods default to LocationType.None, which is also what an
		/// unknown location name becomes.
		/// </summary>
		void ShowBannerAd(LocationType location = LocationType.None);
		void ShowFullscreenAd(LocationType location = LocationType.None, bool ignoreLimits = false);
		void ShowRewardedAd();
		void StartSession(bool isTestMode, Gender gender, int age, long userId);
	}
}
