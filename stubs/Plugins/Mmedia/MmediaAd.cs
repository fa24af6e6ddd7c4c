// Stands in for the Millennial Media ads plug-in's MmediaAd: ads never fill; each load or show answers, a frame later, that no ad was received.
using Plugins;

public class MmediaAd {
	public enum AdLayout {
		Top,
		Bottom
	}

	public enum BannerAdType {
		SmartBanner
	}

	const string NoFill = "No fill";

	static readonly MmediaAd s_Instance = new MmediaAd ();

	MmediaAd () { }

	public static MmediaAd Instance () { return s_Instance; }

	public void LoadBannerAd (BannerAdType type, AdLayout layout, bool hide) { BannerNotReceived (); }

	public void ShowBannerAd () { BannerNotReceived (); }

	public void RefreshBannerAd () { BannerNotReceived (); }

	public void DestroyBannerAd ()
	{
	}

	public void LoadInterstitialAd (bool hide) { InterstitialNotReceived (); }

	public void ShowInterstitialAd () { InterstitialNotReceived (); }

	static void BannerNotReceived ()
	{
		PluginLoop.NextFrame (() => MmediaAdAgent.FailedToReceiveAd (NoFill));
	}

	static void InterstitialNotReceived ()
	{
		PluginLoop.NextFrame (() => MmediaAdAgent.FailedToReceiveAdInterstitial (NoFill));
	}
}
