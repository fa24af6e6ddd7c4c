/*
 * Extends the read-only IOptions with one setter method per changeable preference, so code holding
 * only IOptions cannot change values through it. Most setters take the same type as the matching
 * property, though a few names differ: SetLanguage sets CurrentLanguage, SetAkkaServerAddress sets
 * AkkaServerAddresses, and SetChatFilterSelection sets ChatFilterSelectedItems. Some IOptions
 * properties have no setter here at all, such as IsMusicEnabled, IsSoundEnabled,
 * LastGlobalGameType, ConnectionGlobalGameType, CreativeGamesMoved and MaxChunkletRadius.
 */
using System.Collections.Generic;
using Planet.Enums;
using Planet.Enums.View;
using Planet.Tools;

namespace Planet.Model.Options
{
    public interface IEditableOptions : IOptions
    {
        void SetIsFirstApplicationStartToday(bool value);
        /// <summary>
        /// Takes the full dictionary of int keys to Couple&lt;string, int&gt; values, the same
        /// shape as AkkaServerAddresses.
        /// </summary>
        void SetAkkaServerAddress(Dictionary<int, Couple<string, int>> value);
        void SetApplicationIsStarted(bool value);
        void SetAverageFPSInterval(int value);
        void SetBannerAdsCallsCount(int value);
        void SetChangesRollbackWarningAlwaysShow(bool value);
        void SetChatFilterSelection(List<string> selectedItems);
        void SetChatMessageColor(string value);
        void SetChunkletLookRadius(int value);
        /// <summary>
        /// Coins can also be assigned through the IOptions property setter, so two paths exist for
        /// the same value.
        /// </summary>
        void SetCoins(long value);
        void SetCreativeSpawnZoneWarningAlwaysShow(bool value);
        void SetDeferredPurchases(Dictionary<string, string> value);
        void SetDisableNight(bool value);
        void SetEnableAutoHighlightMyChunks(bool value);
        void SetEnableChat(bool value);
        void SetEnableClouds(bool value);
        void SetEnableFPS(bool value);
        void SetEnableThirdPersonCamera(bool value);
        void SetFacebookId(string facebookId);
        void SetFacebookName(string facebookName);
        void SetFancyGraphics(bool value);
        void SetFieldOfView(int value);
        void SetFullscreenAdsCallsCount(int value);
        void SetGamesStarted(int value);
        void SetHadEverRentedChunk(bool value);
        void SetHideMovePad(bool value);
        void SetHighlightRentedChunks(int value);
        void SetHorizontalMovementMode(bool value);
        void SetInvertYAxis(bool value);
        /// <summary>
        /// iOS deferred purchases are a list of strings, whereas DeferredPurchases is set as a
        /// string-to-string dictionary.
        /// </summary>
        void SetIOSDeferredPurchases(List<string> value);
        void SetIsFlying(bool value);
        void SetIsLeftHandedMode(bool value);
        void SetIsNotificationEnabled(bool value);
        void SetIsRated(bool value);
        void SetGamesStartedAfterDeath(int count);
        void SetIsSplitControlMode(bool value);
        void SetLanguage(string value);
        void SetLastConnectionGameType(GameType gameType);
        void SetLastGameType(GameType gameType);
        void SetLastMapType(MapType mapType);
        void SetLastSessionType(SessionType sessionType);
        void SetLastShownTip(int value);
        /// <summary>
        /// Volumes are floats. The related IsMusicEnabled and IsSoundEnabled flags have no setters
        /// here.
        /// </summary>
        void SetMusicVolume(float value);
        void SetMutedEnemyIds(List<long> value);
        void SetNickname(string value);
        void SetNotificationIds(List<int> value);
        void SetParentalControlConfirmationCode(int value);
        void SetParentalControlEmail(string value);
        void SetParentalControlPassword(string value);
        void SetPersistentDataPath(string path);
        void SetRateUsPeriod(int value);
        void SetRewardedAdsCallsCount(int value);
        void SetSkin(long value);
        void SetSoundVolume(float value);
        void SetSpawnZoneWarningAlwaysShow(bool value);
        /// <summary>
        /// TexturePack is the enum declared alongside ISetupProtocolSettingsUpdater.
        /// </summary>
        void SetTexturePack(TexturePack texturePack);
        void SetThirdPersonCameraDistance(int value);
        void SetTutorialEnabled(bool value);
        void SetUniqueIdentifier(string id);
        void SetUserAuthId(long value);
        void SetUserAuthKey(string value);
        void SetEnableShadowProjector(bool enable);
        void SetUserAuthEmail(string value);
        void SetLoginSucceededCounter(int value);
        void SetLastPlayedGameConfigurationMode(int value);
        void SetHasEverChangedSkin(bool everChangedSkin);
    }
}
