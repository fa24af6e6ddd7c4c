/*
 * Selects and drives ad network adapters for banner, fullscreen and rewarded ads, based on an XML
 * configuration that is downloaded on demand. Each public Show method and StartSession wraps its
 * work in an action. When no configuration has been parsed yet, that action goes into a single
 * pending slot and a download starts; DownloaderOnConfigurationDownloaded runs the action once
 * TryParse succeeds. TryParse creates one adapter per network name, subscribes to its events and
 * records weighted AdConfig entries per ad type. Adapter events come back through private
 * handlers, which update display flags and re-raise this class's own events. StartSession must
 * complete before any ad can show, because IsReady requires a started session.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Xml;
using Ninject;
using Planet.Controller;
using Planet.Enums;
using Planet.Service.Options;
using Planet.Tools;
using Planet.Tools.Map;
using UnityEngine;
using Uniject.Impl;
using Debug = UnityEngine.Debug;
using Time = UnityEngine.Time;

namespace Planet.Ads
{
	public class AdsManager : IAdsManager
	{
		/// <summary>
		/// Zero. It is the starting value for the call-count thresholds, the skip seconds and the
		/// weight totals alike.
		/// </summary>
		private const int DefaultSecondsToSkipBeforeAd = 0;
		/// <summary>
		/// Configs per ad type, in the order their service elements appear. ShowBannerAd and
		/// ShowFullscreenAd re-sort them by weight, while GetActiveNetwork walks them in this
		/// stored order.
		/// </summary>
		private readonly Dictionary<AdsType, List<AdConfig>> _adConfigs = new Dictionary<AdsType, List<AdConfig>>();
		private readonly Dictionary<string, AbstractAdsProvider> _adsProviders = new Dictionary<string, AbstractAdsProvider>();
		/// <summary>
		/// Minimum value the options-service call counter must reach before a banner or fullscreen
		/// ad is really shown. TryParse overwrites both entries from bannerStartFrom and
		/// fullscreenStartFrom.
		/// </summary>
		private readonly Dictionary<AdsType, int> _adStartFrom = new Dictionary<AdsType, int>
		{
			{AdsType.Banner, DefaultSecondsToSkipBeforeAd},
			{AdsType.Fullscreen, DefaultSecondsToSkipBeforeAd}
		};
		/// <summary>
		/// Seconds since application start during which ads are suppressed on the first start of
		/// the day. The field is static, so values written by TryParse are shared by all instances.
		/// An entry is replaced only when its attribute parses as an integer.
		/// </summary>
		private static readonly Dictionary<AdsType, int> SecondsToSkipBeforeAd = new Dictionary<AdsType, int>
		{
			{AdsType.Banner, DefaultSecondsToSkipBeforeAd},
			{AdsType.Fullscreen, DefaultSecondsToSkipBeforeAd}
		};
		/// <summary>
		/// Running upper bound of the weight ranges handed to AdConfig, one entry per type.
		/// TryParse adds weight + 1 per config, and GetActiveNetwork draws a number below it.
		/// </summary>
		private readonly Dictionary<AdsType, int> _adTotalWeights = new Dictionary<AdsType, int>
		{
			{AdsType.Banner, DefaultSecondsToSkipBeforeAd},
			{AdsType.Fullscreen, DefaultSecondsToSkipBeforeAd},
			{AdsType.Rewarded, DefaultSecondsToSkipBeforeAd}
		};
		/// <summary>
		/// Banner size in pixels, chosen once in the constructor. TryParse uses its height for
		/// BannerConfiguration, and AdsProviderOnBannerAdDisplayed uses it to place the close
		/// button.
		/// </summary>
		private readonly Vector2i _bannerSizeInPx;
		private readonly IDelayedStartLauncher _delayedStartLauncher;
		private readonly IDownloader _downloader;
		private readonly IOptionsService _optionsService;
		public event Action<Vector2i> BannerAdDisplayed;
		public event Action BannerAdFailedToLoad;
		public event Action BannerAdHid;
		public event Action FullscreenAdDismissed;
		public event Action FullscreenAdDisplayed;
		public event Action RewardedAdClosed;
		public event Action RewardedAdDisplayed;
		public event Action RewardedAdFailedToLoad;
		/// <summary>
		/// Single pending slot. Each Show or StartSession call that is deferred replaces whatever
		/// was stored here, so only the latest deferred request runs after parsing.
		/// </summary>
		private Action _afterSuccessfulParseAction;
		/// <summary>
		/// Flag mask set by Initialize. IsReady requires the requested type's flag.
		/// </summary>
		private AdsType _enabledAdsType = AdsType.All;
		/// <summary>
		/// Cleared by DisableRewarded. TryParse then skips rewarded service entries, so clearing it
		/// only matters if it happens before the configuration is parsed.
		/// </summary>
		private bool _enableRewardedAds = true;
		/// <summary>
		/// Minimum seconds between fullscreen ads, read from fullscreenCooldown. It stays 0 when
		/// the attribute is missing or invalid, and with 0 the cooldown check never blocks.
		/// </summary>
		private int _fullscreenCooldown;
		private bool _isConfigAvailable;
		/// <summary>
		/// Backing flag for IsGoingToDisplayFullscreenAds. _time records when it was last assigned.
		/// </summary>
		private bool _isGoingToDisplayFullscreenAds;
		private bool _isSessionStarted;
		/// <summary>
		/// Memory thresholds for the appodeal adapter, compared with SystemInfo.systemMemorySize
		/// (megabytes). Both stay 0 when their attributes are missing.
		/// </summary>
		private int _minMemorySizeForAppodealBanner;
		private int _minMemorySizeForAppodealFullscreen;
		private OffsetDirection _offsetDirection;
		/// <summary>
		/// Time of the last fullscreen display, from Tools.CurrentTimeInSeconds. A value of 0 means
		/// none has been shown yet, which bypasses the cooldown.
		/// </summary>
		private double _prevFullscreenShowTime;
		/// <summary>
		/// Config of the banner last handed to a provider. HideAllBannerAds clears it, and the
		/// displayed handler checks it again when the provider's event arrives.
		/// </summary>
		private AdConfig _shownConfig;
		private long _time;
		/// <summary>
		/// Set when ShowBannerAd passed over a provider whose banner was not ready. The next
		/// BannerAdsReady event then retries the display once.
		/// </summary>
		private bool _waitingForBannerAdsReady;
		/// <summary>
		/// Whether a banner is currently wanted. ShowBannerAd sets it and HideAllBannerAds clears
		/// it; a banner that reports displayed while this is false is hidden again.
		/// </summary>
		private bool _showBannerAds;
		/// <summary>
		/// Subscribes to configuration downloads before anything can start one. It then sizes the
		/// banner by screen height in dp: below 720 dp the banner is 320x50 dp, otherwise 730x90
		/// dp, converted to pixels in both cases. Ads start enabled; TryParse or DisableAds can
		/// later turn them off.
		/// </summary>
		public AdsManager(IOptionsService optionsService, IDelayedStartLauncher delayedStartLauncher, IDownloader downloader)
		{
			_delayedStartLauncher = delayedStartLauncher;
			_optionsService = optionsService;
			_downloader = downloader;
			_downloader.ConfigurationDownloaded += DownloaderOnConfigurationDownloaded;
			int heightInDp = DisplayMetricsUtil.PixelToDp(Screen.height);
			if (heightInDp < 720)
			{
				_bannerSizeInPx = DisplayMetricsUtil.DpToPixelRound(new Vector2i(320, 50));
			}
			else
			{
				_bannerSizeInPx = DisplayMetricsUtil.DpToPixelRound(new Vector2i(730, 90));
			}
			SLogger.Log(SLogger.LogComponents.Ads, () => $"Height in Dp: {heightInDp}");
			Enabled = true;
		}
		public bool BannerAdWillBeShown
		{
			// Becomes true once a session has started and the stored banner call count has reached
			// bannerStartFrom. For example, with a threshold of 3 it turns true after the third
			// counted ShowBannerAd.
			get { return _isSessionStarted && _optionsService.Options.BannerAdsCallsCount >= _adStartFrom[AdsType.Banner]; }
		}
		public Couple<int, OffsetDirection> BannerConfiguration { get; private set; }
		public bool Enabled { get; private set; }
		public bool IsBannerAdDisplayed { get; private set; }
		public bool IsDisplayingFullscreenAds { get; private set; }
		public bool IsFullscreenAdCached
		{
			// Ignores locations: the result is true as soon as any registered provider has a
			// fullscreen ad ready.
			get { return _adsProviders.Keys.Any(adsProvider => _adsProviders[adsProvider].IsFullscreenAdsReady); }
		}
		public bool IsGoingToDisplayFullscreenAds
		{
			get
			{
				// True for only 30 seconds after being set. A display that never reports back
				// therefore blocks further fullscreen requests for at most that long. Assigning
				// any value, false included, resets the timestamp.
				return _isGoingToDisplayFullscreenAds &&
						TimeSpan.FromTicks(DateTime.Now.Ticks - _time).TotalSeconds < 30;
			}
			set
			{
				_isGoingToDisplayFullscreenAds = value;
				_time = DateTime.Now.Ticks;
			}
		}
		public bool SkipDisplayingFullscreenAd { get; set; }
		/// <summary>
		/// HideAllBannerAds runs before Enabled is cleared, because it returns early when ads are
		/// disabled and no banner is shown. Rewarded ads can still run afterwards, since IsReady
		/// exempts them from Enabled.
		/// </summary>
		public void DisableAds()
		{
			if (!Enabled)
			{
				return;
			}
			HideAllBannerAds();
			Enabled = false;
			BannerConfiguration = null;
			SLogger.Log(SLogger.LogComponents.Ads, () => "DisableAds");
		}
		/// <summary>
		/// Stops TryParse from registering rewarded entries. If a session has already started, an
		/// error is logged but the flag is still cleared.
		/// </summary>
		public void DisableRewarded()
		{
			if (!_enableRewardedAds)
			{
				return;
			}
			if (_isSessionStarted)
			{
				SLogger.LogError(SLogger.LogComponents.Ads, "This should be called before Starting Session");
			}
			SLogger.Log(SLogger.LogComponents.Ads, () => "Disable Rewarded ads");
			_enableRewardedAds = false;
		}
		/// <summary>
		/// Ends the session on each registered provider and clears the flag. IsReady then fails
		/// until StartSession runs again, and StartSession's guard lets it rerun.
		/// </summary>
		public void EndSession()
		{
			foreach (string key in _adsProviders.Keys)
			{
				if (_adsProviders[key] != null)
				{
					_adsProviders[key].EndSession();
				}
			}
			_isSessionStarted = false;
		}
		public void HideAllBannerAds()
		{
			// The wanted flag is cleared before any early return. A banner that reports displayed
			// later is therefore hidden by AdsProviderOnBannerAdDisplayed.
			_showBannerAds = false;
			if (!Enabled && !IsBannerAdDisplayed)
			{
				return;
			}
			_waitingForBannerAdsReady = false;
			// Without a parsed configuration or a started session, ShowBannerAd cannot have
			// displayed anything, since its IsReady check needs both.
			if (!_isConfigAvailable || !_isSessionStarted)
			{
				return;
			}
			SLogger.Log(SLogger.LogComponents.Ads, () => "AdsManager - Hide All Banner Ads");
			_shownConfig = null;
			SLogger.Log(SLogger.LogComponents.Ads, () => " _shownConfig = null;");
			foreach (string key in _adsProviders.Keys)
			{
				if (_adsProviders[key] != null)
				{
					_adsProviders[key]
						.HideBannerAds();
				}
			}
		}
		/// <summary>
		/// Stores the allowed ad types. If banners are not among them, any banner now on screen is
		/// hidden at once.
		/// </summary>
		public void Initialize(AdsType adsType)
		{
			SLogger.Log(SLogger.LogComponents.Ads, () => $"AdsManager initialized with next AdsType: {adsType}");
			_enabledAdsType = adsType;
			if (!adsType.HasFlag(AdsType.Banner))
			{
				HideAllBannerAds();
			}
		}
		/// <summary>
		/// Unlike ShowFullscreenAd, only configs that list the location explicitly count here; a
		/// config with an empty location list does not match. Any exception is logged and reported
		/// as false.
		/// </summary>
		public bool IsFullscreenAdCachedForLocation(LocationType location)
		{
			try
			{
				if (_adConfigs == null)
				{
					return false;
				}
				if (!_adConfigs.ContainsKey(AdsType.Fullscreen))
				{
					return false;
				}
				var fullscreenProviders = new List<string>();
				foreach (var adConfig in _adConfigs[AdsType.Fullscreen])
				{
					if (adConfig.Locations.Contains(location))
					{
						fullscreenProviders.Add(adConfig.AdNetworkName);
					}
				}
				bool flag = false;
				if (_adsProviders == null)
				{
					return false;
				}
				foreach (string key in _adsProviders.Keys)
				{
					if(_adsProviders[key].IsFullscreenAdsReady && fullscreenProviders.Contains(key))
					{
						flag = true;
						break;
					}
				}
				return flag;
			}
			catch (Exception e)
			{
				SLogger.LogException(e);
				return false;
			}
		}
		public bool IsReady(AdsType type)
		{
			// Rewarded ads skip the Enabled check, so they can work after DisableAds or a config
			// with enabled=false. A type with no parsed configs is never ready.
			return _enabledAdsType.HasFlag(type) &&
					(Enabled || type == AdsType.Rewarded) &&
					_isSessionStarted && _adConfigs.ContainsKey(type);
		}
		public void ShowBannerAd(LocationType location = LocationType.None)
		{
			if (!IsReady(AdsType.Banner))
			{
				return;
			}
			_showBannerAds = true;
			// If a banner is already up, the displayed handler runs again so listeners get the
			// close-button coordinates without a new display.
			if (IsBannerAdDisplayed)
			{
				SLogger.Log(SLogger.LogComponents.Ads, () => "AdsManager - ShowBannerAd - banner already displayed");
				AdsProviderOnBannerAdDisplayed();
				return;
			}
			Action action = () =>
			{
				if (!_isConfigAvailable)
				{
					return;
				}
				// The counter rises before the threshold check, so skipped calls still count. With
				// bannerStartFrom 3, the first two calls are skipped and the third shows a banner.
				_optionsService.SetBannerAdsCallsCount(_optionsService.Options.BannerAdsCallsCount + 1);
				if (_optionsService.Options.BannerAdsCallsCount < _adStartFrom[AdsType.Banner])
				{
					SLogger.Log(SLogger.LogComponents.Ads,
								() =>
								$"Skipping displaying Banner OptionsService.Options.BannerAdsCallsCount: {_optionsService.Options.BannerAdsCallsCount}; AdStartFrom[AdsTypes.Banner]{_adStartFrom[AdsType.Banner]}");
					return;
				}
				if (ShouldSkipAdForFirstStartGameToday(AdsType.Banner))
				{
					return;
				}
				// A config matches when it lists the location or lists none. TryParse gives banner
				// configs no locations, so they match every location. Configs are tried from
				// highest weight down.
				var suitableAdConfigs = _adConfigs[AdsType.Banner]
					.Where(a => a.Locations.Contains(location) || a.Locations.Count == 0)
					.OrderByDescending(a => a.Weight).ToList();
				SLogger.Log(SLogger.LogComponents.Ads, () => "AdsManager - Showing Banner Ad");
				_waitingForBannerAdsReady = false;
				// The first ready provider displays and ends the loop. Each provider passed over
				// sets the waiting flag, so its later BannerAdsReady event can retry.
				foreach (AdConfig adsConfig in suitableAdConfigs)
				{
					if (!_adsProviders.ContainsKey(adsConfig.AdNetworkName))
					{
						continue;
					}
					if (_adsProviders[adsConfig.AdNetworkName].IsBannerAdsReady)
					{
						_shownConfig = adsConfig;
						_adsProviders[adsConfig.AdNetworkName]
							.DisplayBannerAds();
						IsBannerAdDisplayed = true;
						SLogger.Log(SLogger.LogComponents.Ads, () => "_shownConfig = adsConfig; : " + _shownConfig);
						break;
					}
					_waitingForBannerAdsReady = true;
				}
			};
			// With a parsed configuration the action runs now. Otherwise it becomes the pending
			// action and a download starts.
			if (_isConfigAvailable)
			{
				action.Invoke();
			}
			else
			{
				_afterSuccessfulParseAction = action;
				DownloadAdsConfiguration();
			}
		}
		public void ShowFullscreenAd(LocationType location = LocationType.None, bool ignoreLimits = false)
		{
			// One-shot suppression: the flag is consumed by this call even though nothing is
			// shown.
			if (SkipDisplayingFullscreenAd)
			{
				SkipDisplayingFullscreenAd = false;
				return;
			}
			if (!IsReady(AdsType.Fullscreen))
			{
				return;
			}
			// Cooldown check. With a cooldown of 60, a last show at 1000 s and a current time of
			// 1030 s, 30 < 60, so the call returns. ignoreLimits bypasses this check and the
			// first-start-of-day delay, but not the call-count threshold.
			if (Tools.Tools.CurrentTimeInSeconds - _prevFullscreenShowTime < _fullscreenCooldown &&
				_prevFullscreenShowTime > 0 &&
				!ignoreLimits)
			{
				return;
			}
			Action action = () =>
			{
				if (!_isConfigAvailable)
				{
					return;
				}
				_optionsService.SetFullscreenAdsCallsCount(_optionsService.Options.FullscreenAdsCallsCount + 1);
				if (_optionsService.Options.FullscreenAdsCallsCount < _adStartFrom[AdsType.Fullscreen])
				{
					SLogger.Log(SLogger.LogComponents.Ads,
								() =>
								"Skipping displaying Fullscreen OptionsService.Options.FullscreenAdsCallsCount: " +
								_optionsService.Options.FullscreenAdsCallsCount + "; AdStartFrom[AdsTypes.Fullscreen]" +
								_adStartFrom[AdsType.Fullscreen]);
					return;
				}
				// Another fullscreen display started within the last 30 seconds is still pending,
				// so this request is dropped.
				if (IsGoingToDisplayFullscreenAds)
				{
					return;
				}
				if (ShouldSkipAdForFirstStartGameToday(AdsType.Fullscreen) && !ignoreLimits)
				{
					return;
				}
				// The weighted random pick runs first and ignores the location. The
				// location-filtered list takes over only when the pick finds no ready provider.
				if (DisplayWeightedRandomFullscreenAd())
				{
					return;
				}
				List<AdConfig> suitableAdConfigs = _adConfigs[AdsType.Fullscreen]
					.Where(a => a.Locations.Contains(location) || a.Locations.Count == 0)
					.OrderByDescending(a => a.Weight).ToList();
				SLogger.Log(SLogger.LogComponents.Ads, () => "AdsManager - Showing Fullscreen Ad");
				GC.Collect();
				// Goes through configs by weight. The first ready provider is displayed, and each
				// one passed over is asked to preload so a later call may find it ready.
				foreach (AdConfig adsConfig in suitableAdConfigs)
				{
					if (!_adsProviders.ContainsKey(adsConfig.AdNetworkName))
					{
						continue;
					}
					if (_adsProviders[adsConfig.AdNetworkName].IsFullscreenAdsReady)
					{
						IsGoingToDisplayFullscreenAds = true;
						_adsProviders[adsConfig.AdNetworkName].DisplayFullscreenAds();
						break;
					}
					_adsProviders[adsConfig.AdNetworkName].PreloadFullscreenAds();
				}
			};
			if (_isConfigAvailable)
			{
				action.Invoke();
			}
			else
			{
				_afterSuccessfulParseAction = action;
				DownloadAdsConfiguration();
			}
		}
		/// <summary>
		/// Rewarded configs are tried by weight, with no location filter, call counter or cooldown.
		/// The readiness check, the config check and the end of an unsuccessful search each raise
		/// RewardedAdFailedToLoad.
		/// </summary>
		public void ShowRewardedAd()
		{
			var adType = AdsType.Rewarded;
			if (!IsReady(adType))
			{
				SLogger.Log(SLogger.LogComponents.Ads, () => "Rewarded ads isn't ready");
				OnRewardedAdFailedToLoad();
				return;
			}
			Action action = () =>
			{
				if (!_isConfigAvailable)
				{
					SLogger.Log(SLogger.LogComponents.Ads, () => "Rewarded ads config isn't available");
					OnRewardedAdFailedToLoad();
					return;
				}
				List<AdConfig> suitableAdConfigs = _adConfigs[adType]
					.OrderByDescending(a => a.Weight).ToList();
				SLogger.Log(SLogger.LogComponents.Ads, () => "AdsManager - Showing Rewarded Ad");
				GC.Collect();
				foreach (var adsConfig in suitableAdConfigs)
				{
					if (!_adsProviders.ContainsKey(adsConfig.AdNetworkName))
					{
						continue;
					}
					var adsProvider = _adsProviders[adsConfig.AdNetworkName];
					SLogger.Log(SLogger.LogComponents.Ads,
						() => $"Rewarded Ad provider {adsConfig.AdNetworkName}.IsRewardedAdsReady == {adsProvider.IsRewardedAdsReady}");
					if (adsProvider.IsRewardedAdsReady)
						{
						adsProvider.DisplayRewardedAds();
						SLogger.Log(SLogger.LogComponents.Ads, () => $"Shown provider : {adsConfig.AdNetworkName}");
						return;
						}
				}
				SLogger.Log(SLogger.LogComponents.Ads, () => $"Rewarded ads providers aren't ready");
				OnRewardedAdFailedToLoad();
			};
			if (_isConfigAvailable)
			{
				action.Invoke();
			}
			else
			{
				_afterSuccessfulParseAction = action;
				DownloadAdsConfiguration();
			}
		}
		/// <summary>
		/// Unlike the Show methods, this always routes its action through DownloadAdsConfiguration,
		/// which runs the action immediately if a configuration is already parsed. The session flag
		/// is set only inside the action, so a second call made while a download is pending
		/// replaces the first action instead of returning early.
		/// </summary>
		public void StartSession(bool isTestMode, Gender gender, int age, long userId)
		{
			if (_isSessionStarted)
			{
				return;
			}
			Action action = () =>
			{
				if (!_isConfigAvailable)
				{
					return;
				}
				foreach (AbstractAdsProvider adsProvider in _adsProviders.Values)
				{
					if (adsProvider != null)
					{
						// An exception from one provider is swallowed, so the remaining providers
						// still get their session started.
						try
						{
							SLogger.Log(SLogger.LogComponents.Ads, () =>
																"AdsManager - initializing with gender: " + gender +
																"; age: " + age + "; userId: " + userId);
							adsProvider.StartSession(isTestMode, gender, age, userId);
						}
						catch
						{
						}
					}
				}
				SLogger.Log(SLogger.LogComponents.Ads, () => "Session Started");
				_isSessionStarted = true;
				// Runs after the session flag is set, because PreloadFullscreenAd returns early
				// without it.
				PreloadFullscreenAd();
			};
			_afterSuccessfulParseAction = action;
			DownloadAdsConfiguration();
		}
		/// <summary>
		/// Handles a provider's banner display and also a repeated ShowBannerAd. If a hide happened
		/// in between, the banner is hidden again. If no config is recorded, the banner is marked
		/// as not displayed.
		/// </summary>
		private void AdsProviderOnBannerAdDisplayed()
		{
			if (!_showBannerAds)
			{
				HideAllBannerAds();
				SLogger.LogError(SLogger.LogComponents.Ads,
								"AdsProviderOnBannerAdDisplayed - Hide banner after displayed, because we are waiting that it to close");
				return;
			}
			SLogger.Log(SLogger.LogComponents.Ads, () => "AdsManager - AdsProviderOnBannerAdDisplayed");
			if (_shownConfig == null)
			{
				IsBannerAdDisplayed = false;
				SLogger.LogError(SLogger.LogComponents.Ads, "_shownConfig is null!!! " + Thread.CurrentThread.ManagedThreadId);
				return;
			}
			SLogger.Log(SLogger.LogComponents.Ads, () => "_shownConfig is Ok!!!" + Thread.CurrentThread.ManagedThreadId);
			IsBannerAdDisplayed = true;
			Vector2i closeButtonCoordinates;
			// The x coordinate is the right edge of a horizontally centred banner. With a screen
			// width of 1080 px and a banner width of 640 px, x = (1080 + 640) / 2 = 860. The y
			// coordinate is the full screen height for a top banner and the banner height for a
			// bottom one. Any other direction throws.
			switch (_offsetDirection)
			{
				case OffsetDirection.Top:
					closeButtonCoordinates = new Vector2i((Screen.width + _bannerSizeInPx.X) / 2, Screen.height);
					break;
				case OffsetDirection.Bottom:
					closeButtonCoordinates = new Vector2i((Screen.width + _bannerSizeInPx.X) / 2, _bannerSizeInPx.Z);
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}
			// The event is raised through the delayed-start launcher. _shownConfig is checked
			// again there because a hide may clear it before the action runs.
			_delayedStartLauncher.PerformAction(() =>
			{
				if (_shownConfig != null)
				{
					OnBannerAdDisplayed(closeButtonCoordinates);
				}
			});
		}
		private void AdsProviderOnBannerAdFailedToLoad()
		{
			// Marks the banner as gone and raises BannerAdFailedToLoad directly rather than
			// through the launcher.
			IsBannerAdDisplayed = false;
			OnBannerAdFailedToLoad();
		}
		private void AdsProviderOnBannerAdHid()
		{
			// Marks the banner as gone at once, while BannerAdHid is raised through the
			// delayed-start launcher.
			IsBannerAdDisplayed = false;
			_delayedStartLauncher.PerformAction(OnBannerAdHid);
		}

		/// <summary>
		/// Acts only when a previous ShowBannerAd was waiting. The retry uses LocationType.None, so
		/// it considers configs that list None or list no locations.
		/// </summary>
		private void AdsProviderOnBannerAdsReady()
		{
			if (!_waitingForBannerAdsReady)
			{
				return;
			}
			_waitingForBannerAdsReady = false;
			ShowBannerAd();
		}

		/// <summary>
		/// After a fullscreen ad closes, the action passed to the launcher with argument 1
		/// re-requests the banner, clears both fullscreen flags and raises FullscreenAdDismissed.
		/// ShowBannerAd still applies its own readiness and call-count checks.
		/// </summary>
		private void AdsProviderOnFullscreenAdDismissed()
		{
			SLogger.Log(SLogger.LogComponents.Ads, () => "AdsManager - Displaying banner after fullscreen");
			_delayedStartLauncher.PerformAction(() =>
			{
				ShowBannerAd();
				SLogger.Log(SLogger.LogComponents.Ads, () => "AdsManager - IsDisplayingFullscreenAds = false;");
				IsDisplayingFullscreenAds = false;
				IsGoingToDisplayFullscreenAds = false;
				Action handler = FullscreenAdDismissed;
				if (handler != null)
				{
					handler.Invoke();
				}
			}, 1);
		}
		/// <summary>
		/// Hides banners while the fullscreen ad covers the screen and stamps the display time that
		/// the cooldown in ShowFullscreenAd measures from.
		/// </summary>
		private void AdsProviderOnFullscreenAdDisplayed()
		{
			SLogger.Log(SLogger.LogComponents.Ads, () => "AdsManager - Hiding banner before fullscreen");
			HideAllBannerAds();
			_prevFullscreenShowTime = Tools.Tools.CurrentTimeInSeconds;
			SLogger.Log(SLogger.LogComponents.Ads, () => "AdsManager - IsDisplayingFullscreenAds = true;");
			IsDisplayingFullscreenAds = true;
			Action handler = FullscreenAdDisplayed;
			if (handler != null)
			{
				handler.Invoke();
			}
		}

		/// <summary>
		/// Clearing the flag lets the next ShowFullscreenAd try again without waiting for the
		/// 30-second window to expire.
		/// </summary>
		private void AdsProviderOnFullscreenAdFailedToLoad()
		{
			IsGoingToDisplayFullscreenAds = false;
		}

		private void AdsProviderOnRewardedAdClosed()
		{
			SLogger.Log(SLogger.LogComponents.Ads, () => "AdsManager - AdsProviderOnRewardedAdClosed");
			OnRewardedAdClosed();
		}

		private void AdsProvidersOnRewardedAdDisplayed()
		{
			SLogger.Log(SLogger.LogComponents.Ads, () => "AdsManager - AdsProvidersOnRewardedAdDisplayed");
			OnRewardedAdDisplayed();
		}

		private void AdsProvidersOnRewardedAdFailedToLoad()
		{
			SLogger.Log(SLogger.LogComponents.Ads, () => "AdsManager - AdsProvidersOnRewardedAdFailedToLoad");
			OnRewardedAdFailedToLoad();
		}

		/// <summary>
		/// Parses the downloaded XML and falls back to the DefaultAdsConfiguration resource if that
		/// fails. If both fail, the configuration stays unavailable and the pending action does not
		/// run.
		/// </summary>
		private void DownloaderOnConfigurationDownloaded(string configuration)
		{
			SLogger.Log(SLogger.LogComponents.Ads, () => $"ParseAdsConfiguration\r\n{configuration}");
			if (!TryParse(configuration))
			{
				SLogger.LogError(
				SLogger.LogComponents.Ads, "Can't parse ads configuration.\r\nUsing default one from DefaultAdsConfiguration.xml");
				configuration = ((TextAsset) Resources.Load("DefaultAdsConfiguration")).text;
				if (!TryParse(configuration))
				{
					SLogger.LogError(SLogger.LogComponents.Ads, "Default configuration can't be parsed too.");
					return;
				}
			}
			_isConfigAvailable = true;
			// When the parsed config leaves ads disabled, the pending action is not run, including
			// a pending StartSession.
			if (!Enabled)
			{
				return;
			}
			foreach (var adConfig in _adConfigs)
			{
				foreach (var config in adConfig.Value)
				{
					SLogger.Log(SLogger.LogComponents.Ads, () => config.ToString());
				}
			}
			foreach (var start in _adStartFrom)
			{
				SLogger.Log(SLogger.LogComponents.Ads, () => $"bannerStartFrom for {start.Key} is: {start.Value}");
			}
			if (_afterSuccessfulParseAction == null)
			{
				SLogger.LogError(SLogger.LogComponents.Store, "_action == null in DownloaderOnConfigurationDownloaded. This shouldn't happen.");
				return;
			}
			if (_isConfigAvailable)
			{
				_afterSuccessfulParseAction.Invoke();
			}
		}
		/// <summary>
		/// Shows a fullscreen ad from a network drawn by weight. It returns false when no network
		/// is drawn, the drawn network has no registered provider, or its ad is not ready; the
		/// caller then falls back to the weight-ordered list.
		/// </summary>
		private bool DisplayWeightedRandomFullscreenAd()
		{
			string networkName = GetActiveNetwork(AdsType.Fullscreen);
			SLogger.Log(SLogger.LogComponents.Ads, () => "DisplayWeightedRandomFullscreenAd networkName: " + networkName);
			if (!_adsProviders.ContainsKey(networkName)) 
			{
				SLogger.Log(SLogger.LogComponents.Ads, () => "AdsProviders.ContainsKey(networkName): " + _adsProviders.ContainsKey(networkName));
				return false;
			}
			if (!_adsProviders[networkName].IsFullscreenAdsReady)
			{
				return false;
			}
			IsGoingToDisplayFullscreenAds = true;
			_adsProviders[networkName].DisplayFullscreenAds();
			// Another fullscreen ad is requested right after the display, so the same network can
			// serve the next call.
			_adsProviders[networkName].PreloadFullscreenAds();
			return true;
		}
		/// <summary>
		/// When a configuration is already parsed, runs the pending action directly; otherwise
		/// starts a download whose callback runs it. Callers store the pending action first,
		/// because it is invoked here without a null check.
		/// </summary>
		private void DownloadAdsConfiguration()
		{
			SLogger.Log(SLogger.LogComponents.Ads, () => "DownloadAdsConfiguration");
			if (_isConfigAvailable)
			{
				_afterSuccessfulParseAction.Invoke();
			}
			else
			{
				SLogger.Log(SLogger.LogComponents.Ads, () => $"Downloading Ads configuration. ConfigId: {Constants.AdsConfigId}");
				_downloader.DownloadConfiguration(Constants.AdsConfigURL);
			}
		}
		/// <summary>
		/// Draws a number from 1 up to total - 1 and returns the network whose (Start, End] range
		/// contains it. With weights 3 and 5, the first config gets (0, 3] and the second (4, 9],
		/// and the total becomes 10. A draw of 2 picks the first network and a draw of 7 the
		/// second. A total of 0, for example when no configs of this type exist, yields no network.
		/// </summary>
		private string GetActiveNetwork(AdsType type)
		{
			if (_adTotalWeights[type] <= 0)
			{
				return string.Empty;
			}
			var rng = new System.Random();
			int number = rng.Next(1, _adTotalWeights[type]);
			foreach (var adConfig in _adConfigs[type])
			{
				if (number > adConfig.Start && number <= adConfig.End)
				{
					return adConfig.AdNetworkName;
				}
			}
			return string.Empty;
		}
		/// <summary>
		/// Maps a lower-case service name to a new adapter. The appodeal adapter is created only on
		/// a powerful device or when memory meets either threshold. A null result makes TryParse
		/// skip that service.
		/// </summary>
		private AbstractAdsProvider GetAdsProdiver(string adName)
		{
			switch (adName)
			{
				case "millenial":
					return new MmediaAdapter(UnityInjector.Kernel.Get<IDelayedStartLauncher>());
				case "appodeal":
					return DeviceInfo.IsPowerfulDevice || SystemInfo.systemMemorySize >= _minMemorySizeForAppodealFullscreen ||
							SystemInfo.systemMemorySize >= _minMemorySizeForAppodealBanner
							? new AppodealAdapter()
							: null;
				default:
					SLogger.LogError(SLogger.LogComponents.Ads, $"There is no provider for such adName: {adName}");
					return null;
			}
		}
		private void OnBannerAdDisplayed(Vector2i closeButtonCoordinates)
		{
			Action<Vector2i> handler = BannerAdDisplayed;
			if (handler != null)
			{
				handler.Invoke(closeButtonCoordinates);
			}
		}
		private void OnBannerAdFailedToLoad()
		{
			Action handler = BannerAdFailedToLoad;
			if (handler != null)
			{
				handler.Invoke();
			}
		}
		private void OnBannerAdHid()
		{
			Action handler = BannerAdHid;
			if (handler != null)
			{
				handler.Invoke();
			}
		}
		private void OnRewardedAdClosed()
		{
			Action handler = RewardedAdClosed;
			SLogger.Log(SLogger.LogComponents.Ads, () => $"OnRewardedAdClosed | Handler Name: {handler?.Method.Name??"null"}");
			if (handler != null)
			{
				handler.Invoke();
			}
		}
		private void OnRewardedAdDisplayed()
		{
			Action handler = RewardedAdDisplayed;
			if (handler != null)
			{
				handler.Invoke();
			}
		}
		private void OnRewardedAdFailedToLoad()
		{
			Action handler = RewardedAdFailedToLoad;
			SLogger.Log(SLogger.LogComponents.Ads, () => $"OnRewardedAdFailedToLoad | Handler Name: {handler?.Method.Name ?? "null"}");
			if (handler != null)
			{
				handler.Invoke();
			}
		}
		/// <summary>
		/// Asks every registered provider to preload a fullscreen ad, but only when a session is
		/// running, a configuration is parsed and ads are enabled.
		/// </summary>
		private void PreloadFullscreenAd()
		{
			if (!_isSessionStarted || !_isConfigAvailable || !Enabled)
			{
				return;
			}
			foreach (string key in _adsProviders.Keys)
			{
				if (_adsProviders[key] != null)
				{
					_adsProviders[key]
						.PreloadFullscreenAds();
				}
			}
		}
		private bool ShouldSkipAdForFirstStartGameToday(AdsType type)
		{
			// Skips only on the first start of the day and only during the first configured
			// seconds. For example, with a banner value of 30 and realtimeSinceStartup at 12, the
			// banner is skipped. Only Banner and Fullscreen have entries in this table.
			if (_optionsService.Options.IsFirstApplicationStartToday && Time.realtimeSinceStartup < SecondsToSkipBeforeAd[type])
			{
				SLogger.Log(SLogger.LogComponents.Ads,
							() =>
							$"Skipping displaying {type} Time.realtimeSinceStartup: {Time.realtimeSinceStartup}; AdStartFrom[{type}]: {SecondsToSkipBeforeAd[type]}");
				return true;
			}
			return false;
		}
		/// <summary>
		/// Reads the root attributes, then makes two passes over the service elements. The first
		/// pass combines the ad types per network name; the second creates one adapter per name and
		/// records a weighted AdConfig per element. Any exception is logged and reported as false.
		/// </summary>
		private bool TryParse(string configuration)
		{
			if (string.IsNullOrEmpty(configuration))
			{
				return false;
			}
			try
			{
				var xmlDoc = new XmlDocument();
				xmlDoc.LoadXml(configuration);
				var root = xmlDoc.DocumentElement;
				if (root == null)
				{
					return false;
				}
				// Once ads are disabled, whether by DisableAds or by an earlier config, the
				// attribute is not read again. bool.Parse throws on a missing or invalid value,
				// and the catch then makes the parse fail.
				if (Enabled)
				{
					Enabled = bool.Parse(root.GetAttribute("enabled"));
					if (!Enabled)
					{
						SLogger.LogWarning(SLogger.LogComponents.Ads, () => "Ads disabled by config");
					}
				}
				else
				{
					SLogger.LogWarning(SLogger.LogComponents.Ads, () => "Ads disabled by exchange");
				}
				if (Enabled)
				{
					_offsetDirection = Tools.Tools.EnumTryParse(root.GetAttribute("bannerPosition"), OffsetDirection.Top);
					// Banner height scaled by NGUIScreenRatio and rounded up, paired with the
					// banner position.
					BannerConfiguration = new Couple<int, OffsetDirection>(Mathf.CeilToInt(_bannerSizeInPx.Z * Tools.Tools.NGUIScreenRatio),
																			_offsetDirection);
					// int.TryParse writes 0 on failure, so a missing cooldown or start threshold
					// becomes 0, which means no limit.
					int.TryParse(root.GetAttribute("fullscreenCooldown"), out _fullscreenCooldown);
					int delayToShow;
					int.TryParse(root.GetAttribute("bannerStartFrom"), out delayToShow);
					_adStartFrom[AdsType.Banner] = delayToShow;
					int.TryParse(root.GetAttribute("fullscreenStartFrom"), out delayToShow);
					_adStartFrom[AdsType.Fullscreen] = delayToShow;
					int delayToSkip;
					// The skip seconds are replaced only when they parse, so earlier values
					// survive a config that omits them.
					if (int.TryParse(root.GetAttribute("secondsToSkipBeforeBannerAd"), out delayToSkip))
					{
						SecondsToSkipBeforeAd[AdsType.Banner] = delayToSkip;
					}
					if (int.TryParse(root.GetAttribute("secondsToSkipBeforeFullscreenAd"), out delayToSkip))
					{
						SecondsToSkipBeforeAd[AdsType.Fullscreen] = delayToSkip;
					}
					int.TryParse(root.GetAttribute("minMemorySizeForAppodealFullscreen"), out _minMemorySizeForAppodealFullscreen);
					SLogger.LogWarning(SLogger.LogComponents.Ads, () => "MinMemorySizeForAppodealFullscreen: " + _minMemorySizeForAppodealFullscreen);
					int.TryParse(root.GetAttribute("minMemorySizeForAppodealBanner"), out _minMemorySizeForAppodealBanner);
					SLogger.LogWarning(SLogger.LogComponents.Ads, () => "MinMemorySizeForAppodealBanner: " + _minMemorySizeForAppodealBanner);
					if (_minMemorySizeForAppodealFullscreen < _minMemorySizeForAppodealBanner)
					{
						SLogger.LogWarning(SLogger.LogComponents.Ads,
										() => "_minMemorySizeForAppodealFullscreen < _minMemorySizeForAppodealBanner. That's strange!");
					}
				}
				XmlNodeList serviceNodes = root.SelectNodes("service");
				if (serviceNodes == null)
				{
					return false;
				}
				// A config without services disables ads but still counts as parsed.
				if (serviceNodes.Count == 0)
				{
					Enabled = false;
					SLogger.LogWarning(SLogger.LogComponents.Ads, () => "There is no providers. Ads are disabled.");
					return true;
				}
				var nameToTypes = new Dictionary<string, AdsType>();
				// The first pass ORs every type listed for a name, so one adapter receives all its
				// types through SetAdsType. Rewarded entries are left out when rewarded ads are
				// disabled.
				foreach (XmlElement service in serviceNodes)
				{
					string name = service.GetElementsByTagName("name")[0].InnerText.ToLower();
					if (!nameToTypes.ContainsKey(name))
					{
						nameToTypes.Add(name, AdsType.None);
					}
					AdsType type = Tools.Tools.EnumTryParse(service.GetAttribute("type"), AdsType.None);
					if (type == AdsType.Rewarded && !_enableRewardedAds)
					{
						continue;
					}
					nameToTypes[name] |= type;
				}
				foreach (XmlElement service in serviceNodes)
				{
					string name = service.GetElementsByTagName("name")[0].InnerText.ToLower();
					int weight;
					// A missing or invalid weight becomes 0. Such a config still takes up one
					// value of the weight total.
					int.TryParse(service.GetElementsByTagName("weight")[0].InnerText, out weight);
					AdsType type = Tools.Tools.EnumTryParse(service.GetAttribute("type"), AdsType.None);
					string id = service.GetElementsByTagName("id")[0].InnerText;
					if (!_adsProviders.ContainsKey(name))
					{
						AdsType adsType = nameToTypes[name];
						// For appodeal, types are removed when device memory falls below their
						// thresholds. If no type remains, the service is skipped.
						if (name == "appodeal")
						{
							if (SystemInfo.systemMemorySize < _minMemorySizeForAppodealFullscreen)
							{
								adsType &= ~AdsType.Fullscreen;
								adsType &= ~AdsType.Rewarded;
								SLogger.Log(SLogger.LogComponents.Ads,
											() => "Disabled Fullscreen and Rewarded ads for Appodeal due to memory limits ");
							}
							if (SystemInfo.systemMemorySize < _minMemorySizeForAppodealBanner)
							{
								adsType &= ~AdsType.Banner;
								SLogger.Log(SLogger.LogComponents.Ads, () => "Disabled Banner ads for Appodeal due to memory limits ");
							}
						}
						if (adsType == AdsType.None)
						{
							SLogger.Log(SLogger.LogComponents.Ads, () => $"Skipping ad provider: {name} for {type}");
							continue;
						}
						bool rewarded = adsType.HasFlag(AdsType.Rewarded);
						// When ads are disabled, only providers with rewarded ads are registered.
						if (!Enabled && !rewarded)
						{
							SLogger.Log(SLogger.LogComponents.Ads, () => $"Skipping ad provider: {name} for {type}");
							continue;
						}
						AbstractAdsProvider adsProvider = GetAdsProdiver(name);
						if (adsProvider == null)
						{
							SLogger.Log(SLogger.LogComponents.Ads, () => $"Skipping ad provider: {name} for {type}");
							continue;
						}
						_adsProviders.Add(name, adsProvider);
						// Banner and fullscreen handlers are wired only when ads are enabled.
						// Rewarded handlers are wired whenever the adapter carries rewarded ads.
						if (Enabled)
						{
							_adsProviders[name].FullscreenAdDismissed += AdsProviderOnFullscreenAdDismissed;
							_adsProviders[name].FullscreenAdDisplayed += AdsProviderOnFullscreenAdDisplayed;
							_adsProviders[name].FullscreenAdFailedToLoad += AdsProviderOnFullscreenAdFailedToLoad;
							_adsProviders[name].BannerAdDisplayed += AdsProviderOnBannerAdDisplayed;
							_adsProviders[name].BannerAdHid += AdsProviderOnBannerAdHid;
							_adsProviders[name].BannerAdFailedToLoad += AdsProviderOnBannerAdFailedToLoad;
							_adsProviders[name].BannerAdsReady += AdsProviderOnBannerAdsReady;
						}
						if (rewarded)
						{
							_adsProviders[name].RewardedAdClosed += AdsProviderOnRewardedAdClosed;
							_adsProviders[name].RewardedAdDisplayed += AdsProvidersOnRewardedAdDisplayed;
							_adsProviders[name].RewardedAdFailedToLoad += AdsProvidersOnRewardedAdFailedToLoad;
						}
						_adsProviders[name].SetAdsType(adsType);
						SLogger.Log(SLogger.LogComponents.Ads, () => $"Added {name} provider");
					}
					var locations = new List<LocationType>();
					// Locations look like "Name:1,Other:0". An entry is kept when its part after
					// the colon contains 1. A name that does not parse becomes LocationType.None.
					// Only fullscreen entries get locations.
					if (Enabled && type == AdsType.Fullscreen)
					{
						string locationsValue = service.GetElementsByTagName("locations")[0].InnerText;
						string[] couples = locationsValue.Split(new[] {','}, StringSplitOptions.RemoveEmptyEntries);
						foreach (string couple in couples)
						{
							string[] split = couple.Split(new[] {':'}, StringSplitOptions.RemoveEmptyEntries);
							if (split[1].Contains("1"))
							{
								locations.Add(Tools.Tools.EnumTryParse(split[0], LocationType.None));
							}
						}
					}
					if (Enabled || type == AdsType.Rewarded)
					{
						if (!_adConfigs.ContainsKey(type))
						{
							_adConfigs.Add(type, new List<AdConfig>());
						}
						// Each config's range starts at the current total and spans its weight.
						// The total then grows by weight + 1, which keeps neighbouring ranges from
						// sharing an end.
						_adConfigs[type]
							.Add(new AdConfig(type, name, weight, _adTotalWeights[type], _adTotalWeights[type] + weight,
												_offsetDirection, locations, id));
						_adTotalWeights[type] = _adTotalWeights[type] + weight + 1;
					}
					// Banner entries initialise the adapter with their id and position only when
					// ads are enabled. Fullscreen and rewarded entries both write FullscreenAdId,
					// so the last such service parsed for a name sets it.
					switch (type)
					{
						case AdsType.Banner:
							if (Enabled)
							{
								_adsProviders[name].Initialize(id, _offsetDirection);
							}
							break;
						case AdsType.Fullscreen:
						case AdsType.Rewarded:
							_adsProviders[name].FullscreenAdId = id;
							break;
					}
				}
			}
			catch (Exception e)
			{
				SLogger.LogError(SLogger.LogComponents.Ads, e.ToString());
				SLogger.LogWarning(() => configuration);
				return false;
			}
			return true;
		}
		/// <summary>
		/// One service entry: the network name, its weight, the range (Start, End] that
		/// GetActiveNetwork matches a draw against, and the fullscreen locations.
		/// </summary>
		private class AdConfig
		{
			private readonly OffsetDirection _direction;
			private readonly string _id;
			private readonly AdsType _type;
			public AdConfig(AdsType type, string name, int weight, int start, int end, OffsetDirection direction,
							List<LocationType> locations, string id)
			{
				_type = type;
				AdNetworkName = name;
				Weight = weight;
				Start = start;
				End = end;
				_direction = direction;
				Locations = locations;
				_id = id;
			}
			public string AdNetworkName { get; private set; }
			public int End { get; private set; }
			public List<LocationType> Locations { get; private set; }
			public int Start { get; private set; }
			public int Weight { get; private set; }
			/// <summary>
			/// Formats the fields that matter for each type, for the log in
			/// DownloaderOnConfigurationDownloaded.
			/// </summary>
			public override string ToString()
			{
				switch (_type)
				{
					case AdsType.Banner:
						return $"{_type}|{AdNetworkName}:[Start:{Start}|End:{End}|Weight:{Weight}" + $"|Position:{_direction}|Id:{_id}]";
					case AdsType.Fullscreen:
						return $"{_type}|{AdNetworkName}:[Start:{Start}|End:{End}|Weight:{Weight}|Position:{_direction}" +
								$"|Locations:{{{String.Join(",", Locations.Select(x => x.ToString()).ToArray())}}}]";
					case AdsType.Rewarded:
						return $"{_type}|{AdNetworkName}|Id:{_id}";
					default:
						return base.ToString();
				}
			}
		}
	}
}
