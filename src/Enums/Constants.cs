/*
 * Holds the client's fixed settings in one static class: preference keys, sheet names, scene
 * object paths, network and UI limits, and save-path templates. It also holds values fixed once
 * per run, such as the version ids, the configuration address, the default server and the
 * build-mode flags. The static constructor builds the derived ids and endpoints from the version
 * and build-id constants before any member is read. The creative-only and survival-only flags are
 * instead set from outside, and they log an error if read before that.
 */
using System;

using Planet.Enums;
using Planet.Tools;

using UnityEngine;

namespace Planet.Enums
{
	public static class Constants
	{
		/// <summary>
		/// Key strings for stored settings. Code that looks up an entry matches on the string
		/// value, not on the field name.
		/// </summary>
		public class Prefs
		{
			public const string AdsShowPref = "AdsShow";
			public const string AkkaServerAddress = "AkkaServerAdres";
			public const string AkkaServerAuthId = "AkkaServerAuthId";
			public const string AkkaServerAuthKey = "AkkaServerAuthKey";
			public const string ApplicationIsStarted = "ApplicationIsStarted";
			public const string BuildNumber = "BuildNumber";
			public const string ChatMessageColor = "ChatMessageColor";
			public const string ChunkLoadRadiusPref = "ChunkLoadRadius";
			public const string Coins = "Coins";
			public const string EnableSkies = "EnableSkies";
			public const string FancyGraphics = "FancyGraphics";
			public const string FieldOfView = "FieldOfView";
			public const string FPSPref = "FPS";
			public const string GamesStarted = "GamesStarted";
			public const string HideMovePad = "HideMovePad";
			public const string HotKeysPref = "HotKeys";
			public const string InvertYAxisPref = "InvertYAxis";
			public const string IsFlying = "IsFlying";
			public const string LastShownTip = "LastShownTip";
			public const string LeftHandedMode = "LeftHandedMode";
			public const string MusicValuePref = "MusicValue";
			public const string PlayerNamePref = "PlayerName";
			public const string RateUsPeriod = "RateUsPeriod";
			public const string Rated = "Rated";
			public const string SkinPref = "Skin";
			public const string SkinPackPref = "SkinPack";
			public const string SoundValuePref = "SoundValue";
			public const string FacebookIdKey = "FacebookIdKey";
			public const string FacebookNameKey = "FacebookNameKey";
			public const string LastSessionType = "LastSessionType";
			public const string SplitControlsMode = "SplitControlsMode";
			public const string EulaAccepted = "EulaAccepted";
			public const string AutoHideMyChunks = "AutoHideMyChunks";
			public const string Language = "Language";
			public const string UniqueIdentifier = "UniqueIdentifier";
			public const string DisableNight = "DisableNight";

			public const string DeferredPurchasesPref = "DeferredPurchases";
			public const string IOSDeferredPurchasesPref = "IOSDeferredPurchases";

			public const string TexturePack = "TexturePack";

			public const string LastGameType = "LastGameType";
			public const string LastConnectionGameType = "LastConnectionGameType";
			public const string LastMapType = "LastMapType";
			public const string LastPlayedGameConfigurationMode = "LastPlayedGameConfigurationMode";

			public const string SpawnZoneWarningAlwaysShow = "SpawnZoneWarningAlwaysShow";

			public const string TutorialEnabled = "TutorialEnabled";

			public const string NotificationEnabled = "NotificationEnabled";
			public const string NotificationIds = "NotificationIds";

			public const string MutedEnemyIds = "MutedEnemyIds";

			public const string CreativeSpawnZoneWarningAlwaysShow = "CreativeSpawnZoneWarningAlwaysShow";
			public const string ClosestAvailableChunkAlertShow = "ClosestAvailableChunkAlertShow";
			public const string ChangesRollbackWarningAlwaysShow = "ChangesRollbackWarningAlwaysShow";
			public const string EnableAutoHighlightMyChunks = "EnableAutoHighlightMyChunks";

			public const string HorizontalMovementMode = "HorizontalMovementMode";

			public const string BannerAdsCallsCount = "BannerAdsCallsCount";
			public const string FullscreenAdsCallsCount = "FullscreenAdsCallsCount";
			public const string RewardedAdsCallsCount = "RewardedAdsCallsCount";

			public const string EnableChat = "EnableChat";

			public const string ParentalControlEmail = "ParentalControlEmail";
			public const string ParentalControlPassword = "ParentalControlPassword";
			public const string ParentalControlConfirmationCode = "ParentalControlConfirmationCode";

			public const string EnableThirdPersonCamera = "EnableThirdPersonCamera";
			public const string ThirdPersonCameraDistance = "ThirdPersonCameraDistance";

			public const string HadEverRentedChunk = "HadEverRentedChunk";
			public const string HasEverChangedSkin = "HasEverChangedSkin";

			public const string EnableFPS = "EnableFPS";
			public const string EnableAverageFPS = "EnableAverageFPS";

			public const string ChatFilterSelection = "ChatFilterSelection";

			public const string LoginSucceededCounter = "LoginSucceededCounter";

			public const string GamesStartedAfterDeath = "GamesStartedAfterDeath";
		}

		/// <summary>
		/// Sheet name strings, each equal to its field name except TippedArrow.
		/// </summary>
		public class SheetNames
		{
			public const string ActionErrors = "ActionErrors";
			public const string Blocks = "Blocks";
			public const string Friendship = "Friendship";
			public const string Common = "Common";
			public const string ChunkRent = "ChunkRent";
			public const string Errors = "Errors";
			public const string Game = "Game";
			public const string Items = "Items";
			public const string MainMenu = "MainMenu";
			public const string Messages = "Messages";
			public const string OnlineHelpWindow = "OnlineHelpWindow";
			public const string Options = "Options";
			public const string Potions = "Potions";
			public const string Splashes = "Splashes";
			public const string Tips = "Tips";
			public const string Windows = "Windows";

			public const string Recipes = "Recipes";
			public const string Survival = "Survival";
			public const string Tutorial = "Tutorial";

			public const string Store = "Store";

			public const string Skins = "Skins";
			/// <summary>
			/// Unlike its neighbours, this is a static field rather than a const. It can be
			/// reassigned at runtime and cannot serve as a switch case label or attribute argument.
			/// </summary>
			public static string StatusEffects = "StatusEffects";

			public const string ParentalControl = "ParentalControl";
			public const string Brewing = "Brewing";
			public const string Mobs = "Mobs";

			public const string DamageType = "DamageType";

			public const string SinglePlayer = "SinglePlayer";
			public const string TippedArrow = "Arrow";
			public const string OwnedRooms = "OwnedRooms";
		}

		/// <summary>
		/// Slash-separated object paths under the same "UI Root" prefix. Child entries repeat their
		/// parent's path, so renaming a parent means editing every entry that contains it.
		/// </summary>
		public static class Uniject
		{
			public const string ActiveRootObject = "ActiveGameObject";

			public const string UiRoot = "UI Root";

			public const string UiRootGame = "UI Root/Game";
			public const string UiRootItemGO = "UI Root/ItemGO";

			public const string UiRootGameHUD = "UI Root/Game/HUD";
			public const string UiRootGameWindows = "UI Root/Game/Windows";
			public const string UiRootGameSurvival = "UI Root/Game/Survival";

			public const string UiRootMainMenu = "UI Root/MainMenu";

			public const string UiRootModalWindowsPanel = "UI Root/ModalWindowsPanel";
			public const string UiRootShared = "UI Root/Shared";

			public const string UiRootToolbox = "UI Root/Game/Toolbox";
			public const string UiRootToolboxShared = "UI Root/Game/Toolbox/Shared";

			public const string UiRootTutorial = "UI Root/Tutorial";
			public const string UiRootTutorialOutline = "UI Root/Tutorial/Outline";
		}

		/// <summary>
		/// Nullable backing fields let the getters tell "never assigned" apart from an explicit
		/// false.
		/// </summary>
		private static bool? _isCreativeOnlyBuild;
		private static bool? _isSurvivalOnlyBuild;

		/// <summary>
		/// Feeds the static constructor. Version(4, 4, 4) formats as "4.4.4", so both ids end in
		/// "-v4.4.4)".
		/// </summary>
		public static readonly Version ClientVersion = new Version (4, 4, 4);

		public const int BuildNumber = 53;

		/// <summary>
		/// Readonly and assigned only in the static constructor, which runs before any member of
		/// Constants is read.
		/// </summary>
		public static readonly string AdsConfigId;
		public static readonly string ConfigurationId;

		public const string DefaultAdsConfigurationFileName = "DefaultAdsConfiguration";
		public const string DefaultGameConfigurationFileName = "DefaultGameConfiguration";

		public const int AkkaServerPort = 443;
		/// <summary>
		/// Not used as-is for the default server. The static constructor puts the locale prefix and
		/// a dot in front of it.
		/// </summary>
		public const string AkkaServerAddress = "game.server.example";

		public const string DefaultSkinPackName = "Default";
		public const string DefaultSkinName = "Red";

		public const string ScriptsGOName = "Scripts";

		/// <summary>
		/// Static and writable rather than const, so other code can change it at runtime.
		/// </summary>
		public static int RateUsPeriod = 10;

		public const int MinChunkRentPeriod = 1;

		public const float ResizeIndexForDesktopApp = 0.75f;
		public const int TtlHorizontalOffsetForDesktopApp = 29;
		public const int TargetFrameRateInGame = 60;

		public const int ReceiveTimeout = 0;
		/// <summary>
		/// Written as seconds times 1000, so ConnectTimeout is 10000 and SendTimeout is 5000.
		/// </summary>
		public const int ConnectTimeout = 10 * 1000;
		public const int SendTimeout = 5 * 1000;
		public const int MaxReconnectAttemptsCount = 3;

		public const int MinChunkletRadius = 2;
		/// <summary>
		/// DefaultFieldOfView of 60 lies inside the 30 to 110 range.
		/// </summary>
		public const int MinFieldOfView = 30;
		public const int MaxFieldOfView = 110;
		public const int DefaultFieldOfView = 60;

		/// <summary>
		/// Tolerance for comparing floats, since exact equality is unreliable after arithmetic.
		/// </summary>
		public const float EpsilonFloat = 0.001f;
		public const float ThirdPersonInteractionAngle = 160f;

		public const float LODCoeff = 0.5f;

		public const string ProblemReportServerUrl = "http://problemreports.server.example";
		/// <summary>
		/// Password length is bounded 4 to 10. The email cap and the confirmation code length are
		/// separate limits.
		/// </summary>
		public const int MinPasswordLength = 4;
		public const int MaxPasswordLength = 10;
		public const int MaxEmailLength = 254;
		public const int ParentalControlConfirmationCodeLength = 4;

		//Path
		public const string SaveDirName = "Saved";
		public const string RegionDirName = "region";
		public const string ScreenShotName = "screen.png";
		public const string LevelDatName = "level.dat";
		public const string SavedChunksName = "saved.chk";
		/// <summary>
		/// Takes two coordinates. For example, string.Format(McrName, 1, -2) gives "/r.1.-2.mcr".
		/// The leading slash lets it be appended straight onto a directory path.
		/// </summary>
		public const string McrName = "/r.{0}.{1}.mcr";
		public const string DownloadPathMap = "{0}/Downloaded/{1}";
		public const string UploadPathMap = "{0}/Upload/{1}";
		public const string StreamingAssetsPathMap = "{0}/Maps/{1}/";
		/// <summary>
		/// Takes three arguments. A base path B, map M and file F give "B/Maps/M/F", while the
		/// template above it stops at "B/Maps/M/".
		/// </summary>
		public const string StreamingAssetsPathLevel = "{0}/Maps/{1}/{2}";
		/// <summary>
		/// string.Format(DefaultWorldName, 3) gives "World_3".
		/// </summary>
		public const string DefaultWorldName = "World_{0}";
		public const string CreativeSaveDirName = "Creative";
		public const string SurvivalSaveDirName = "Survival";

		/// <summary>
		/// Rebuilt on every read from AdsConfigId. The static constructor has already set
		/// AdsConfigId by then, so the id is always filled in.
		/// </summary>
		public static string AdsConfigURL
		{
			get
			{
				return string.Format ("http://ads.server.example/ad/plnt/{0}.php", AdsConfigId);
			}
		}

		/// <summary>
		/// Set once in the static constructor and read-only to other code.
		/// </summary>
		public static string ConfigurationURL { get; private set; }

		public static bool IsUndergroundBuild { get; private set; }
		/// <summary>
		/// Returns the stored value once it is set. Until then each read logs an error and returns
		/// false, and nothing is cached, so repeated early reads log repeatedly. The setter does
		/// not guard against reassignment.
		/// </summary>
		public static bool IsCreativeOnlyBuild
		{
			get
			{
				if (_isCreativeOnlyBuild.HasValue)
				{
					return _isCreativeOnlyBuild.Value;
				}

				SLogger.LogError (SLogger.LogComponents.GameConfiguration, "_isCreativeOnlyBuild wasn't initialized!");
				return false;
			}
			set { _isCreativeOnlyBuild = value; }
		}

		/// <summary>
		/// Same uninitialized-read behaviour as IsCreativeOnlyBuild: each read before assignment
		/// logs an error and returns false.
		/// </summary>
		public static bool IsSurvivalOnlyBuild
		{
			get
			{
				if (_isSurvivalOnlyBuild.HasValue)
				{
					return _isSurvivalOnlyBuild.Value;
				}

				SLogger.LogError (SLogger.LogComponents.GameConfiguration, "_isSurvivalOnlyBuild wasn't initialized!");
				return false;
			}
			set { _isSurvivalOnlyBuild = value; }
		}

		/// <summary>
		/// Builds a new dictionary on every read, so labels use the LangResources text current at
		/// that moment. Keys 10 to 30 are the numbers shown in the labels. int.MaxValue stands in
		/// for the unlimited option, so comparisons against it never hit a limit.
		/// </summary>
		public static IndexedDictionary<int, string> AutoHideRentedChunksOptionValues
		{
			get
			{
				return new IndexedDictionary<int, string>
				{
					{ 10, string.Format ("{0} {1}", "10", LangResources.ChunkRent.Seconds) },
					{ 15, string.Format ("{0} {1}", "15", LangResources.ChunkRent.Seconds) },
					{ 20, string.Format ("{0} {1}", "20", LangResources.ChunkRent.Seconds) },
					{ 25, string.Format ("{0} {1}", "25", LangResources.ChunkRent.Seconds) },
					{ 30, string.Format ("{0} {1}", "30", LangResources.ChunkRent.Seconds) },
					{ int.MaxValue, LangResources.ChunkRent.Unlimited }
				};
			}
		}

		/// <summary>
		/// Keys 1 to 3 are option numbers, not distances. For example, key 2 is labelled with 5
		/// meters, so the key must never be used as a distance.
		/// </summary>
		public static IndexedDictionary<int, string> ThirdCameraDistanceValues
		{
			get
			{
				return new IndexedDictionary<int, string>
				{
					{ 1, string.Format ("2 {0}", LangResources.Options.Meters) },
					{ 2, string.Format ("5 {0}", LangResources.Options.Meters) },
					{ 3, string.Format ("10 {0}", LangResources.Options.Meters) }
				};
			}
		}

		/// <summary>
		/// Host and port pair. The host is the locale prefix, a dot and AkkaServerAddress; the port
		/// is AkkaServerPort.
		/// </summary>
		public static Couple<string, int> DefaultServer { get; private set; }

		/// <summary>
		/// Runs once before first use of Constants. For an identifier X and platform P, both ids
		/// format to "X(P-v4.4.4)".
		/// </summary>
		static Constants()
		{
			AdsConfigId = string.Format ("{0}({1}-v{2})", PlanetBuildIdConstants.Identifier, PlanetBuildIdConstants.PlatformId, ClientVersion);
			ConfigurationId = string.Format ("{0}({1}-v{2})", PlanetBuildIdConstants.Identifier, PlanetBuildIdConstants.PlatformId, ClientVersion);

			DefaultServer = new Couple<string, int> (string.Format ("{0}.{1}", Tools.Tools.LocalePrefix, AkkaServerAddress), AkkaServerPort);

			// Must follow the ConfigurationId assignment above. If it ran first, the null id would
			// format as an empty string inside the URL.
			ConfigurationURL = string.Format ("http://ads.server.example/config/php/Configuration.php?id={0}", ConfigurationId);
			// Fixed once when the type initializes, so later changes to the platform value are not
			// seen.
			IsUndergroundBuild = PlatformDependentConstants.IsUnderground;
		}
	}
}
