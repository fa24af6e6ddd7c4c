// Stands in for the Millennial Media ads plug-in's MmediaAdAgent: the scene object of the plug-in, which holds its ad ids and raises its events.
using System;
using UnityEngine;

public class MmediaAdAgent : MonoBehaviour {
	public string bannerApIdAndroid;
	public string interstitialApIdAndroid;

	public static event Action OnReceiveAd;
	public static event Action<string> OnFailedToReceiveAd;
	public static event Action OnAdShown;
	public static event Action OnPresentScreen;
	public static event Action OnDismissScreen;
	public static event Action OnReceiveAdInterstitial;
	public static event Action<string> OnFailedToReceiveAdInterstitial;
	public static event Action OnPresentScreenInterstitial;
	public static event Action OnDismissScreenInterstitial;

	internal static void FailedToReceiveAd (string error)
	{
		Action<string> handler = OnFailedToReceiveAd;
		if (handler != null)
			handler (error);
	}

	internal static void FailedToReceiveAdInterstitial (string error)
	{
		Action<string> handler = OnFailedToReceiveAdInterstitial;
		if (handler != null)
			handler (error);
	}
}
