/*
 * Base for advertisement providers: it holds the banner and fullscreen ids and the enabled ad
 * types, and exposes readiness flags and events for banner, fullscreen and rewarded ads.
 * Subclasses supply session start and end, preloading and display, and report outcomes through the
 * protected On* raisers, which turn them into the public events.
 */
using System;
using Planet.Enums;

namespace Planet.Ads
{
	/// <summary>
	/// The most abstract and basic structure of advertisment provider
	/// Inherit this class to create your own provider or 
	/// Use one of the implementations to put your ads
	/// </summary>
    public abstract class AbstractAdsProvider
    {
		protected string BannerId;
		protected string FullscreenId;
		
		protected AbstractAdsProvider() {}
		
		/// <summary>
		/// Subclasses can read it, but only SetAdsType can change it.
		/// </summary>
		protected AdsType EnabledAdsTypes { get; private set; }
		
		public event Action BannerAdDisplayed;
		public event Action BannerAdFailedToLoad;
		public event Action BannerAdHid;
		public event Action BannerAdsReady;

		public event Action FullscreenAdDismissed;
		public event Action FullscreenAdDisplayed;
		public event Action FullscreenAdFailedToLoad;

		public event Action RewardedAdDisplayed;
		public event Action RewardedAdFailedToLoad;
		public event Action RewardedAdClosed;
		
		/// <summary>
		/// The property has no getter, so the id can only be read back through the protected
		/// FullscreenId field.
		/// </summary>
		public virtual string FullscreenAdId { set { FullscreenId = value; } }
		
		public virtual bool IsBannerAdsReady { get; protected set; }
		public virtual bool IsFullscreenAdsReady { get; protected set; }
		public virtual bool IsRewardedAdsReady { get; protected set; }

		/// <summary>
		/// The base version only stores the banner id and ignores direction, so an override that
		/// skips the base call must set BannerId itself.
		/// </summary>
		public virtual void Initialize(string bannerId, OffsetDirection direction)
		{
			BannerId = bannerId;
		}

		public virtual void DisplayBannerAds() {}

		/// <summary>
		/// OnBannerAdHid is private, so an override raises BannerAdHid only if it calls this base
		/// method.
		/// </summary>
		public virtual void HideBannerAds() { OnBannerAdHid(); }

		public void SetAdsType(AdsType adsTypes) { EnabledAdsTypes = adsTypes; }

		public abstract void DisplayFullscreenAds();

		public abstract void DisplayRewardedAds();

		public abstract void EndSession();
		
		public abstract void PreloadFullscreenAds();

		public abstract void RefreshBannerAds();

		public abstract void StartSession(bool isTestMode, Gender gender, int age, long userId);

		/// <summary>
		/// The delegate is copied to a local before the null check, so an unsubscribe on another
		/// thread between check and call cannot cause a NullReferenceException. The other raisers
		/// use the same pattern.
		/// </summary>
		protected virtual void OnBannerAdDisplayed() {
			Action e = BannerAdDisplayed;
			if (e != null)
				e();
		}

		protected void OnBannerAdFailedToLoad() {
			Action e = BannerAdFailedToLoad;
			if (e != null)
				e();
		}

		protected virtual void OnBannerAdsReady() {
			Action e = BannerAdsReady;
			if (e != null)
				e();
		}

		protected void OnFullscreenAdDismissed() {
			Action e = FullscreenAdDismissed;
			if (e != null)
				e();
		}

		protected void OnFullscreenAdDisplayed() {
			Action e = FullscreenAdDisplayed;
			if (e != null)
				e();
		}

		private void OnBannerAdHid() {
			Action e = BannerAdHid;
			if (e != null)
				e();
		}

		protected void OnFullscreenAdFailedToLoad() {
			Action e = FullscreenAdFailedToLoad;
			if (e != null)
				e();
		}

		protected void OnRewardedAdClosed() {
			Action e = RewardedAdClosed;
			if (e != null)
				e();
		}

		protected void OnRewardedAdDisplayed() {
			Action e = RewardedAdDisplayed;
			if (e != null)
				e();
		}

		protected void OnRewardedAdFailedToLoad() {
			Action e = RewardedAdFailedToLoad;
			if (e != null)
				e();
		}
    }
}
