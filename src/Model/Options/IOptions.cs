/*
 * Read-only view of stored preferences and client state: graphics and controls, audio, chat, ads
 * and purchase bookkeeping, parental control, login identity, and records of the last game and
 * connection. Coins is the only member with a setter; every other value changes through
 * IEditableOptions.
 */
using System.Collections.Generic;
using Planet.Enums;
using Planet.Enums.View;
using Planet.Tools;

namespace Planet.Model.Options
{
    public interface IOptions
    {
        /// <summary>
        /// Keys are ints, and each value is a Couple of a string and an int.
        /// </summary>
        Dictionary<int, Couple<string, int>> AkkaServerAddresses { get; }
        bool ApplicationIsStarted { get; }
        bool IsFirstApplicationStartToday { get; }
        int AverageFPSInterval { get; }
        int BannerAdsCallsCount { get; }
        bool ChangesRollbackWarningAlwaysShow { get; }
        List<string> ChatFilterSelectedItems { get; }
        string ChatMessageColor { get; }
        int ChunkletLookRadius { get; }
        long Coins { get; set; }
        /// <summary>
        /// Game type is tracked at two levels, GameType and GlobalGameType, for both the last
        /// connection and the last game.
        /// </summary>
        GlobalGameType ConnectionGlobalGameType { get; }
        bool CreativeGamesMoved { get; }
        bool CreativeSpawnZoneWarningAlwaysShow { get; }
        string CurrentLanguage { get; }
        Dictionary<string, string> DeferredPurchases { get; }
        bool DisableNight { get; }
        bool EnableAutoHighlightMyChunks { get; }
        bool EnableChat { get; }
        bool EnableClouds { get; }
        bool EnableFPS { get; }
        bool EnableShadowProjector { get; }
        bool EnableThirdPersonCamera { get; }
        string FacebookId { get; }
        string FacebookName { get; }
        bool FancyGraphics { get; }
        int FieldOfView { get; }
        int FullscreenAdsCallsCount { get; }
        int GamesStarted { get; }
        bool HadEverRentedChunk { get; }
        bool HideMovePad { get; }
        int HighlightRentedChunks { get; }
        bool HorizontalMovementMode { get; }
        bool InvertYAxis { get; }
        List<string> IOSDeferredPurchases { get; }
        bool IsFlying { get; }
        bool IsLeftHandedMode { get; }
        /// <summary>
        /// Music and sound each have a boolean flag and a separate float volume.
        /// </summary>
        bool IsMusicEnabled { get; }
        bool IsNotificationEnabled { get; }
        bool IsRated { get; }
        int GamesStartedAfterDeath { get; }
        bool IsSoundEnabled { get; }
        bool IsSplitControlMode { get; }
        GameType LastConnectionGameType { get; }
        GameType LastGameType { get; }
        GlobalGameType LastGlobalGameType { get; }
        MapType LastMapType { get; }
        int LastPlayedGameConfigurationMode { get; }
        SessionType LastSessionType { get; }
        int LastShownTip { get; }
        int LoginSucceededCounter { get; }
        /// <summary>
        /// MaxChunkletRadius sits beside ChunkletLookRadius but has no setter in IEditableOptions.
        /// </summary>
        int MaxChunkletRadius { get; }
        float MusicVolume { get; }
        List<long> MutedEnemyIds { get; }
        string Nickname { get; }
        List<int> NotificationIds { get; }
        int ParentalControlConfirmationCode { get; }
        string ParentalControlEmail { get; }
        string ParentalControlPassword { get; }
        string PersistentDataPath { get; }
        int RateUsPeriod { get; }
        int RewardedAdsCallsCount { get; }
        long Skin { get; }
        float SoundVolume { get; }
        bool SpawnZoneWarningAlwaysShow { get; }
        TexturePack TexturePack { get; }
        int ThirdPersonCameraDistance { get; }
        bool TutorialEnabled { get; }
        string UniqueIdentifier { get; }
        long UserAuthId { get; }
        string UserAuthKey { get; }
        string UserAuthEmail { get; }
        bool HasEverChangedSkin { get; }

        /// <summary>
        /// Returns object, so the caller must cast to the option's actual type; a wrong cast fails
        /// at run time.
        /// </summary>
        object GetPrefByOptionsItemType(OptionsItemType key);
    }
}
