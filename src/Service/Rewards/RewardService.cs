/*
 * Runs a reward store action and reports the result through ActionSucceeded or ActionFailed.
 * Rewarded video results come from the ads manager and Facebook post results from the share
 * callback. Every other type opens a URL and counts as succeeded the next time the application
 * regains focus. Each handler subscribes just before its action and unsubscribes itself on the
 * first result.
 */
using System;
using Planet.Ads;
using Planet.Enums;
using Planet.Enums.Store;
using Planet.Model.Store;
using Planet.Service.Facebook;
using Uniject.Impl;
using UnityEngine;

namespace Planet.Service.Rewards
{
	public class RewardService : IRewardService
	{
		private readonly IAdsManager _adsManager;
		private readonly IUnityEventService _applicationEventsService;
		private readonly IFacebookService _facebookService;
		/// <summary>
		/// Type of the action under way, read by the focus handler; reset to None after a
		/// focus-based success.
		/// </summary>
		private RewardStoreItemType _currentActionType;

		public RewardService(IUnityEventService applicationEventsService, IFacebookService facebookService,
			IAdsManager adsManager)
		{
			_applicationEventsService = applicationEventsService;
			_facebookService = facebookService;
			_adsManager = adsManager;
		}

		public event Action<FailReason> ActionFailed;
		public event Action<RewardStoreItemType> ActionSucceeded;
		public event Action RewardedAdDisplayed;

		public void PerformAction(IRewardStoreItem item)
		{
			_currentActionType = item.RewardStoreItemType;
			// The focus-based success path covers every type except rewarded video and Facebook
			// post, Twitter post included.
			if (_currentActionType != RewardStoreItemType.RewardedVideo &&
			    _currentActionType != RewardStoreItemType.FacebookPost)
			{
				_applicationEventsService.ApplicationFocus += ApplicationEventsServiceOnApplicationFocus;
			}

			switch (_currentActionType)
			{
				case RewardStoreItemType.RewardedVideo:
					_adsManager.RewardedAdClosed += AdsManagerOnRewardedAdClosed;
					_adsManager.RewardedAdFailedToLoad += AdsManagerOnRewardedAdFailedToLoad;
					_adsManager.ShowRewardedAd();
					break;
				case RewardStoreItemType.TwitterPost:
					// The system language code goes in the tweet intent's lang parameter.
					var langResourcesUserLanguage = Language.LanguageNameToCode(UnityEngine.Application.systemLanguage);
					// Tweet text is the localized template filled with the game name, store name
					// and item URL, then URL-escaped.
					var text = string.Format(LangResources.Store.TwitterPostText, "Planet of Cubes", "Google Play",
						item.Url);
					UnityEngine.Application.OpenURL(
						$"http://twitter.com/intent/tweet?text={WWW.EscapeURL(text)}&lang={WWW.EscapeURL(langResourcesUserLanguage.ToString())}");
					break;
				case RewardStoreItemType.FacebookPost:
					_facebookService.FeedShared += FacebookServiceOnFeedShared;
					_facebookService.FeedShare(new Uri(item.Url),
						string.Format(LangResources.Store.FacebookPost, "Planet of Cubes", "Google Play"),
						new Uri(item.ImageUrl));
					break;
				case RewardStoreItemType.TwitterFollow:
				case RewardStoreItemType.FacebookLike:
				case RewardStoreItemType.YoutubeSubscribe:
				case RewardStoreItemType.CommunitySiteVisit:
				case RewardStoreItemType.GooglePlusFollow:
					UnityEngine.Application.OpenURL(item.Url);
					break;
				default:
					// Types not handled here throw.
					throw new ArgumentOutOfRangeException();
			}
		}

		/// <summary>
		/// Unlike the video path in PerformAction, this also subscribes to RewardedAdDisplayed so
		/// callers can react once the ad is on screen.
		/// </summary>
		public void PerformRewardedVideo()
		{
			_adsManager.RewardedAdClosed += AdsManagerOnRewardedAdClosed;
			_adsManager.RewardedAdFailedToLoad += AdsManagerOnRewardedAdFailedToLoad;
			_adsManager.RewardedAdDisplayed += AdsManagerOnRewardedAdDisplayed;
			_adsManager.ShowRewardedAd();
		}

		/// <summary>
		/// Closing the ad counts as success. All three ad handlers are removed so a later show
		/// cannot report twice.
		/// </summary>
		private void AdsManagerOnRewardedAdClosed()
		{
			_adsManager.RewardedAdClosed -= AdsManagerOnRewardedAdClosed;
			_adsManager.RewardedAdFailedToLoad -= AdsManagerOnRewardedAdFailedToLoad;
			_adsManager.RewardedAdDisplayed -= AdsManagerOnRewardedAdDisplayed;
			OnActionSucceeded(RewardStoreItemType.RewardedVideo);
		}

		/// <summary>
		/// Removes only its own subscription; the closed and failed handlers stay attached until
		/// one of them fires.
		/// </summary>
		private void AdsManagerOnRewardedAdDisplayed()
		{
			_adsManager.RewardedAdDisplayed -= AdsManagerOnRewardedAdDisplayed;
			OnRewardedAdDisplayed();
		}

		private void AdsManagerOnRewardedAdFailedToLoad()
		{
			_adsManager.RewardedAdClosed -= AdsManagerOnRewardedAdClosed;
			_adsManager.RewardedAdFailedToLoad -= AdsManagerOnRewardedAdFailedToLoad;
			_adsManager.RewardedAdDisplayed -= AdsManagerOnRewardedAdDisplayed;
			OnActionFailed(FailReason.RewardedAdsArentAvailable);
		}

		/// <summary>
		/// Only regaining focus completes the action; losing focus is ignored and the handler stays
		/// subscribed.
		/// </summary>
		private void ApplicationEventsServiceOnApplicationFocus(bool focusState)
		{
			if (focusState)
			{
				_applicationEventsService.ApplicationFocus -= ApplicationEventsServiceOnApplicationFocus;
				OnActionSucceeded(_currentActionType);
				_currentActionType = RewardStoreItemType.None;
			}
		}

		/// <summary>
		/// Single-shot: it unsubscribes before reporting, whatever the result.
		/// </summary>
		private void FacebookServiceOnFeedShared(bool result)
		{
			_facebookService.FeedShared -= FacebookServiceOnFeedShared;
			if (result)
			{
				OnActionSucceeded(RewardStoreItemType.FacebookPost);
			}
			else
			{
				OnActionFailed(FailReason.FacebookFailed);
			}
		}

		protected virtual void OnActionFailed(FailReason failReason)
		{
			var handler = ActionFailed;
			if (handler != null) handler(failReason);
		}

		protected virtual void OnActionSucceeded(RewardStoreItemType type)
		{
			var handler = ActionSucceeded;
			if (handler != null) handler(type);
		}

		private void OnRewardedAdDisplayed()
		{
			var handler = RewardedAdDisplayed;
			if (handler != null) handler();
		}

		/// <summary>
		/// Of these values, only RewardedAdsArentAvailable and FacebookFailed are raised in this
		/// class.
		/// </summary>
		public enum FailReason
		{
			RewardedAdsArentAvailable,
			InternalError,
			Duplicate,
			FacebookFailed
		}
	}
}
