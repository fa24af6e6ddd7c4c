// Stands in for the Appodeal ads plug-in's AppodealAd: ads never fill; each load or show answers, a frame later, that it failed to load.
using System;
using Plugins;

public class AppodealAd {
	public enum BannerPosition {
		Top,
		Bottom
	}

	static readonly AppodealAd s_Instance = new AppodealAd ();

	AppodealAd () { }

	public static AppodealAd Instance () { return s_Instance; }

	public event Action FullscreenLoaded;
	public event Action FullscreenFailedToLoad;
	public event Action FullscreenShown;
	public event Action FullscreenClosed;
	public event Action BannerShown;
	public event Action BannerLoaded;
	public event Action BannerFailedToLoad;
	public event Action RewardedShown;
	public event Action RewardedClosed;
	public event Action RewardedFailedToLoad;

	public bool IsFullscreenReady { get { return false; } }

	public bool IsRewardedAdsReady { get { return false; } }

	public bool IsBannerAdsReady (BannerPosition position) { return false; }

	// The ad types and the gender are the game's own enumerations.
	public void Initialize (string appKey, bool isTesting, Enum adTypes, Enum gender, int age, long userId)
	{
	}

	public void ShowBannderAd (BannerPosition position) { NoFill (() => BannerFailedToLoad); }

	public void PreloadBannerAd (BannerPosition position) { NoFill (() => BannerFailedToLoad); }

	public void HideBanner (BannerPosition position)
	{
	}

	public void PreloadFullscreenAd () { NoFill (() => FullscreenFailedToLoad); }

	public void ShowFullscreenAd () { NoFill (() => FullscreenFailedToLoad); }

	public void ShowRewardedAd () { NoFill (() => RewardedFailedToLoad); }

	static void NoFill (Func<Action> failed)
	{
		PluginLoop.NextFrame (() => {
			Action handler = failed ();
			if (handler != null)
				handler ();
		});
	}
}
