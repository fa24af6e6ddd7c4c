/*
 * Holds the player's preferences and recorded app state as one in-memory object. Each stored
 * property is public to read but written only through its matching Set method; Coins alone also
 * has a public setter. Most setters store the value as given, with no checks:
 * SetAverageFPSInterval clamps and SetFieldOfView skips equal values. Some values are derived, not
 * stored. The music and sound enabled flags come from the volumes, the two global game types come
 * from the last game and map types, and the chunklet radius cap comes from the device.
 * GetPrefByOptionsItemType maps a settings-menu item key to its current value.
 */
using System;
using System.Collections.Generic;
using Planet.Enums;
using Planet.Enums.View;
using Planet.Tools;

namespace Planet.Model.Options
{
	public class Options : IEditableOptions
	{
		/// <summary>
		/// Only the chat filter list and the server address map start non-null. DeferredPurchases,
		/// IOSDeferredPurchases, NotificationIds, MutedEnemyIds and every string stay null until
		/// their setters run, so readers must check for null.
		/// </summary>
		public Options ()
		{
			ChatFilterSelectedItems = new List<string> ();
			AkkaServerAddresses = new Dictionary<int, Couple<string, int>> ();
		}

        /// <summary>
        /// Backs IsRated and behaves like an auto-property: it is false until SetIsRated is called.
        /// </summary>
        private bool _isRated;

		/// <summary>
		/// Keyed by int, each value a Couple&lt;string, int&gt;. SetAkkaServerAddress swaps in the
		/// caller's dictionary as a whole, replacing the empty one made in the constructor.
		/// </summary>
		public Dictionary<int, Couple<string, int>> AkkaServerAddresses {
			get;
			private set;
		}

		public bool ApplicationIsStarted {
			get;
			private set;
		}

	    public bool IsFirstApplicationStartToday
	    {
	        get;
	        private set;
	    }

        public bool HadEverRentedChunk
        {
            get; 
            private set;
        }

		public int BannerAdsCallsCount {
			get;
			private set;
		}

		public bool ChangesRollbackWarningAlwaysShow {
			get;
			private set;
		}

		public string ChatMessageColor {
			get;
			private set;
		}

	    public int ChunkletLookRadius {
			get;
			private set;
		}

		/// <summary>
		/// Can be written through this public setter and through SetCoins; both end in the same
		/// property.
		/// </summary>
		public long Coins {
			get;
			set;
		}

		public bool CreativeSpawnZoneWarningAlwaysShow {
			get;
			private set;
		}

		public string CurrentLanguage {
			get;
			private set;
		}

		public int FieldOfView {
			get;
			private set;
		}

	    public Dictionary<string, string> DeferredPurchases {
	        get; 
            private set;
	    }

        public bool DisableNight {
            get;
            private set;
        }

        public bool CreativeGamesMoved {
            get;
            private set;
        }

		public bool EnableAutoHighlightMyChunks {
			get;
			private set;
		}

        public bool EnableThirdPersonCamera {
            get;
            private set;
        }

        public int ThirdPersonCameraDistance {
            get;
            private set;
        }

        public bool EnableChat {
			get;
			private set;
		}

		public bool EnableClouds {
			get;
			private set;
		}

		public bool FancyGraphics {
			get;
			private set;
		}

		public bool EnableFPS {
			get;
			private set;
		}

		/// <summary>
		/// Kept at zero or above by SetAverageFPSInterval.
		/// </summary>
		public int AverageFPSInterval {
			get;
			private set;
		}

		public string FacebookId {
			get;
			private set;
		}

		public string FacebookName {
			get;
			private set;
		}

		public int FullscreenAdsCallsCount {
			get;
			private set;
		}

		public int GamesStarted {
			get;
			private set;
		}

		public bool HideMovePad {
		    get;
		    private set;
		}

		/// <summary>
		/// An int rather than a flag; its values are not checked here and GetPrefByOptionsItemType
		/// returns them unchanged.
		/// </summary>
		public int HighlightRentedChunks {
			get;
			private set;
		}

		public bool HorizontalMovementMode {
			get;
			private set;
		}

		public bool InvertYAxis {
			get;
			private set;
		}

		public List<string> IOSDeferredPurchases {
			get;
			private set;
		}

		public bool IsFlying {
			get;
			private set;
		}

		public bool IsLeftHandedMode {
			get;
			private set;
		}

		/// <summary>
		/// Derived, with no stored flag: music counts as enabled only when MusicVolume is above
		/// zero, so 0.0 gives false and 0.01 gives true. Turning music off means setting the volume
		/// to 0.
		/// </summary>
		public bool IsMusicEnabled {
			get {
				return MusicVolume > 0.0f;
			}
		}

		public bool IsNotificationEnabled {
			get;
			private set;
		}

		public bool IsRated {
		    get {
			    return _isRated;
		    }
		    private set {
			    _isRated = value;
		    }
		}

		public int GamesStartedAfterDeath {
			get;
			private set;
		}

		/// <summary>
		/// Same rule as IsMusicEnabled, applied to SoundVolume; a negative volume also reads as
		/// disabled.
		/// </summary>
		public bool IsSoundEnabled {
			get {
				return SoundVolume > 0;
			}
		}

		public bool IsSplitControlMode {
			get;
			private set;
		}

		/// <summary>
		/// Feeds LastGlobalGameType, while LastConnectionGameType below feeds
		/// ConnectionGlobalGameType, so the two can hold different game types.
		/// </summary>
		public GameType LastGameType {
			get;
			private set;
		}

		public GameType LastConnectionGameType {
			get;
			private set;
		}

		public List<string> ChatFilterSelectedItems {
			get;
			private set;
		}

		/// <summary>
		/// Maps the last connected game type to a global type. Survival, both singleplayer types
		/// and Tutorial all collapse to Survival here. Creative depends on LastMapType: Original
		/// gives CreativeRentable, Islands gives CreativeRenewable, and any other map type throws
		/// ArgumentOutOfRangeException. LastMapType must therefore hold one of those two before
		/// this is read for a Creative connection. Unlisted game types fall back to
		/// CreativeRentable. Example: Creative with Islands gives CreativeRenewable.
		/// </summary>
		public GlobalGameType ConnectionGlobalGameType {
			get {
				switch (LastConnectionGameType) {
				    case GameType.Survival:
				    case GameType.SingleplayerSurvival:
				    case GameType.SingleplayerCreative:
				    case GameType.Tutorial:
				        return GlobalGameType.Survival;
				    case GameType.Creative:
				        switch (LastMapType) {
				            case MapType.Original:
				                return GlobalGameType.CreativeRentable;
				            case MapType.Islands:
				                return GlobalGameType.CreativeRenewable;
				            default: throw new ArgumentOutOfRangeException ();
				        }
				    default: return GlobalGameType.CreativeRentable;
				}
			}
		}

        /// <summary>
        /// Like ConnectionGlobalGameType but read from LastGameType, and it keeps the singleplayer
        /// types apart. SingleplayerSurvival and SingleplayerCreative map to their own global
        /// types, while Survival and Tutorial give Survival. Creative has the same map-type split
        /// and throw, and unlisted types fall back to CreativeRentable.
        /// </summary>
        public GlobalGameType LastGlobalGameType
        {
		    get {
		        switch (LastGameType)
		        {
                    case GameType.Creative:
                        switch (LastMapType)
                        {
                            case MapType.Original:
                                return GlobalGameType.CreativeRentable;
                            case MapType.Islands:
                                return GlobalGameType.CreativeRenewable;
                            default: throw new ArgumentOutOfRangeException();
                        }
                    case GameType.Survival:
                    case GameType.Tutorial:
                        return GlobalGameType.Survival;
                    case GameType.SingleplayerSurvival:
                        return GlobalGameType.SingleplayerSurvival;
                    case GameType.SingleplayerCreative:
                        return GlobalGameType.SingleplayerCreative;
                    default: return GlobalGameType.CreativeRentable;
		        }
		    }
		}

		public string PersistentDataPath {
			get;
			private set;
		}

		/// <summary>
		/// Consulted by both global game type getters whenever the game type is Creative; a value
		/// other than Original or Islands makes them throw.
		/// </summary>
		public MapType LastMapType {
			get;
			private set;
		}

		public int LastPlayedGameConfigurationMode {
			get;
			private set;
		}

		public SessionType LastSessionType {
			get;
			private set;
		}

		public int LastShownTip {
			get;
			private set;
		}

		/// <summary>
		/// Recomputed on each read from DeviceInfo.IsPowerfulDevice: 6 on a powerful device,
		/// otherwise 4.
		/// </summary>
		public int MaxChunkletRadius {
			get {
			    return DeviceInfo.IsPowerfulDevice ? 6 : 4;
			}
		}

		public float MusicVolume {
			get;
			private set;
		}

		public string Nickname {
			get;
			private set;
		}

		public List<int> NotificationIds {
			get;
			private set;
		}

		public List<long> MutedEnemyIds {
			get;
			private set;
		}

		public int ParentalControlConfirmationCode {
			get;
			private set;
		}

		public string ParentalControlEmail {
			get;
			private set;
		}

		public string ParentalControlPassword {
			get;
			private set;
		}

		public int RateUsPeriod {
			get;
			private set;
		}

		public int RewardedAdsCallsCount {
			get;
			private set;
		}

		public long Skin {
			get;
			private set;
		}

		public float SoundVolume {
			get;
			private set;
		}

		public bool SpawnZoneWarningAlwaysShow {
			get;
			private set;
		}

		public TexturePack TexturePack {
			get;
			private set;
		}

		public bool TutorialEnabled {
			get;
			private set;
		}

		public string UniqueIdentifier {
			get;
			private set;
		}

		public long UserAuthId {
			get;
			private set;
		}

		public string UserAuthKey {
			get;
			private set;
		}

        public bool EnableShadowProjector
        {
            get; 
            private set;
        }

        public string UserAuthEmail
        {
            get; 
            private set;
        }

        public bool HasEverChangedSkin
        {
            get; 
            private set;
        }

		/// <summary>
		/// Returns the current value behind a menu item, boxed as object, so callers must cast to
		/// the matching type (bool, int, long, string or TexturePack). Unlisted keys log a warning
		/// and return null. None, UserAuthKey, ParentalControl, UserAuthPassword and
		/// RestoreDefaults return null without a warning, so a null result alone does not tell
		/// which case applied.
		/// </summary>
		public object GetPrefByOptionsItemType (OptionsItemType key)
		{
			switch (key) {
				case OptionsItemType.None:
				case OptionsItemType.UserAuthKey: return null;
				case OptionsItemType.Nickname: return Nickname;
				case OptionsItemType.Skin: return Skin;
				// Reads the derived IsSoundEnabled, so the answer reflects whether SoundVolume is
				// above zero rather than a stored flag.
				case OptionsItemType.EnableSound: return IsSoundEnabled;
				case OptionsItemType.DisableNight: return DisableNight;
				case OptionsItemType.EnableClouds: return EnableClouds;
				case OptionsItemType.FancyGraphics: return FancyGraphics;
				case OptionsItemType.InvertYAxis: return InvertYAxis;
				case OptionsItemType.SplitControls: return IsSplitControlMode;
				case OptionsItemType.HorizontalMovementMode: return HorizontalMovementMode;
				case OptionsItemType.HideMovePad: return HideMovePad;
				case OptionsItemType.EnableTutorial: return TutorialEnabled;
				// All five texture items return the one current TexturePack, not a per-item flag.
				case OptionsItemType.DefaultTexture:
				case OptionsItemType.MedievalTexture:
				case OptionsItemType.ModernTexture:
				case OptionsItemType.TechnologyTexture:
				case OptionsItemType.TronTexture: return TexturePack;
				case OptionsItemType.EnableNotifications: return IsNotificationEnabled;
				case OptionsItemType.EnableAutoHighlightMyChunks: return EnableAutoHighlightMyChunks;
				case OptionsItemType.ParentalControl: return null;
				case OptionsItemType.ParentalControlEmail: return ParentalControlEmail;
				case OptionsItemType.ParentalControlPassword: return ParentalControlPassword;
				case OptionsItemType.UserAuthPassword: return null;
				case OptionsItemType.EnableChat: return EnableChat;
				// ViewDistance is backed by ChunkletLookRadius.
				case OptionsItemType.ViewDistance: return ChunkletLookRadius;
				case OptionsItemType.HighlightRentedChunks: return HighlightRentedChunks;
				case OptionsItemType.FieldOfView: return FieldOfView;
				case OptionsItemType.EnableFPS: return EnableFPS;
				case OptionsItemType.EnableThirdPersonCamera: return EnableThirdPersonCamera;
				case OptionsItemType.ThirdPersonCameraDistance: return ThirdPersonCameraDistance;
				case OptionsItemType.EnableShadowProjector: return EnableShadowProjector;
                case OptionsItemType.UserAuthEmail: return UserAuthEmail;
				case OptionsItemType.RestoreDefaults: return null;
				case OptionsItemType.AverageFPSInterval: return AverageFPSInterval;
			}
			// Reached only for keys that none of the cases above return for.
			SLogger.LogWarning (() => string.Format ("Unsupported OptionsItemType: {0}", key));
			return null;
		}

		/// <summary>
		/// Keeps the caller's dictionary instance rather than a copy, so later changes the caller
		/// makes show up here; passing null leaves the property null.
		/// </summary>
		public void SetAkkaServerAddress (Dictionary<int, Couple<string, int>> value)
		{
			AkkaServerAddresses = value;
		}

		public void SetApplicationIsStarted (bool value)
		{
			ApplicationIsStarted = value;
		}

        public void SetHadEverRentedChunk(bool value)
        {
            HadEverRentedChunk = value;
        }

		public void SetBannerAdsCallsCount (int value)
		{
			BannerAdsCallsCount = value;
		}

		public void SetChangesRollbackWarningAlwaysShow (bool value)
		{
			ChangesRollbackWarningAlwaysShow = value;
		}

		public void SetChatMessageColor (string value)
		{
			ChatMessageColor = value;
		}

		/// <summary>
		/// No bound is applied; the value is not clamped to MaxChunkletRadius (6 or 4).
		/// </summary>
		public void SetChunkletLookRadius (int value)
		{
			ChunkletLookRadius = value;
		}

		public void SetCoins (long value)
		{
			Coins = value;
		}

		public void SetCreativeSpawnZoneWarningAlwaysShow (bool value)
		{
			CreativeSpawnZoneWarningAlwaysShow = value;
		}

		/// <summary>
		/// Returns early when the value is unchanged, so a repeat call with the current value
		/// leaves the property untouched.
		/// </summary>
		public void SetFieldOfView (int value)
		{
			if (FieldOfView == value)
				return;
			FieldOfView = value;
		}

		public void SetDeferredPurchases (Dictionary<string, string> value)
		{
			DeferredPurchases = value;
		}

		public void SetCreativeGamesMoved (bool value)
		{
			CreativeGamesMoved = value;
		}

		public void SetDisableNight (bool value)
		{
			DisableNight = value;
		}

		public void SetEnableAutoHighlightMyChunks (bool value)
		{
			EnableAutoHighlightMyChunks = value;
		}

        public void SetEnableThirdPersonCamera (bool value)
		{
			EnableThirdPersonCamera = value;
		}

        public void SetThirdPersonCameraDistance(int value)
		{
			ThirdPersonCameraDistance = value;
		}

		/// <summary>
		/// Stores the caller's list itself, not a copy; passing null replaces the constructor's
		/// empty list with null.
		/// </summary>
		public void SetChatFilterSelection (List<string> selectedItems)
		{
			ChatFilterSelectedItems = selectedItems;
		}

		public void SetEnableChat (bool value)
		{
			EnableChat = value;
		}

		public void SetEnableClouds (bool value)
		{
			EnableClouds = value;
		}

		public void SetFancyGraphics (bool value)
		{
			FancyGraphics = value;
		}

		public void SetEnableFPS (bool value)
		{
			EnableFPS = value;
		}

		/// <summary>
		/// Negative intervals are clamped to 0, so -5 becomes 0 while 30 stays 30.
		/// </summary>
		public void SetAverageFPSInterval (int value)
		{
			AverageFPSInterval = value < 0 ? 0 : value;
		}

		public void SetFacebookId (string facebookId)
		{
			FacebookId = facebookId;
		}

		public void SetFacebookName (string facebookName)
		{
			FacebookName = facebookName;
		}

		public void SetFullscreenAdsCallsCount (int value)
		{
			FullscreenAdsCallsCount = value;
		}

		public void SetGamesStarted (int value)
		{
			GamesStarted = value;
		}

		public void SetHideMovePad (bool value)
		{
			HideMovePad = value;
		}

		public void SetHighlightRentedChunks (int value)
		{
			HighlightRentedChunks = value;
		}

		public void SetHorizontalMovementMode (bool value)
		{
			HorizontalMovementMode = value;
		}

		public void SetInvertYAxis (bool value)
		{
			InvertYAxis = value;
		}

		public void SetIOSDeferredPurchases (List<string> value)
		{
			IOSDeferredPurchases = value;
		}

		public void SetIsFlying (bool value)
		{
			IsFlying = value;
		}

		public void SetIsLeftHandedMode (bool value)
		{
			IsLeftHandedMode = value;
		}

		public void SetIsNotificationEnabled (bool value)
		{
			IsNotificationEnabled = value;
		}

		public void SetIsRated (bool value)
		{
			IsRated = value;
		}

		public void SetGamesStartedAfterDeath (int count)
		{
			GamesStartedAfterDeath = count;
		}

		public void SetIsSplitControlMode (bool value)
		{
			IsSplitControlMode = value;
		}

		public void SetLanguage (string value)
		{
			CurrentLanguage = value;
		}

		public void SetPersistentDataPath (string path)
		{
			PersistentDataPath = path;
		}

		public void SetLastGameType (GameType gameType)
		{
			LastGameType = gameType;
		}

		public void SetLastConnectionGameType (GameType gameType)
		{
			LastConnectionGameType = gameType;
		}

		public void SetLastMapType (MapType mapType)
		{
			LastMapType = mapType;
		}

		public void SetLastPlayedGameConfigurationMode (int value)
		{
			LastPlayedGameConfigurationMode = value;
		}

		public void SetHasEverChangedSkin (bool everChangedSkin)
		{
			HasEverChangedSkin = everChangedSkin;
		}

		public void SetLastSessionType (SessionType sessionType)
		{
			LastSessionType = sessionType;
		}

		public void SetLastShownTip (int value)
		{
			LastShownTip = value;
		}

		/// <summary>
		/// Not clamped. IsMusicEnabled follows from this value, so 0 also switches music off.
		/// </summary>
		public void SetMusicVolume (float value)
		{
			MusicVolume = value;
		}

		public void SetNickname (string value)
		{
			Nickname = value;
		}

		public void SetNotificationIds (List<int> value)
		{
			NotificationIds = value;
		}

		public void SetMutedEnemyIds (List<long> value)
		{
			MutedEnemyIds = value;
		}

		public void SetParentalControlEmail (string value)
		{
			ParentalControlEmail = value;
		}

		public void SetParentalControlConfirmationCode (int value)
		{
			ParentalControlConfirmationCode = value;
		}

		public void SetParentalControlPassword (string value)
		{
			ParentalControlPassword = value;
		}

		public void SetRateUsPeriod (int value)
		{
			RateUsPeriod = value;
		}

		public void SetRewardedAdsCallsCount (int value)
		{
			RewardedAdsCallsCount = value;
		}

		public void SetSkin (long value)
		{
			Skin = value;
		}

		/// <summary>
		/// IsSoundEnabled and the EnableSound menu value follow from this volume.
		/// </summary>
		public void SetSoundVolume (float value)
		{
			SoundVolume = value;
		}

		public void SetSpawnZoneWarningAlwaysShow (bool value)
		{
			SpawnZoneWarningAlwaysShow = value;
		}

		public void SetTexturePack (TexturePack value)
		{
			TexturePack = value;
		}

		public void SetTutorialEnabled (bool value)
		{
			TutorialEnabled = value;
		}

		public void SetUniqueIdentifier (string id)
		{
			UniqueIdentifier = id;
		}

		public void SetUserAuthId (long value)
		{
			UserAuthId = value;
		}

		public void SetUserAuthKey (string value)
		{
			UserAuthKey = value;
		}

        public void SetUserAuthEmail(string value)
        {
            UserAuthEmail = value;
        }

		public void SetEnableShadowProjector (bool value)
		{
			EnableShadowProjector = value;
		}

        public void SetIsFirstApplicationStartToday(bool value)
        {
            IsFirstApplicationStartToday = value;
        }

        public int LoginSucceededCounter { get; private set; }
	    public void SetLoginSucceededCounter(int value) {
	        LoginSucceededCounter = value;
	    }
    }
}
