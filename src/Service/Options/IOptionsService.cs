/*
 * Holds the stored game options: Options exposes them read-only, and changes go through one setter
 * per option plus Save, Reset, DeletePref and LogOut. Nickname, password and skin changes have
 * their own methods, with success and failure events for some of them, and a few setters have
 * matching change events. The interface leaves open whether the setters save at once or only
 * through Save.
 */
using System;
using System.Collections.Generic;
using Planet.Enums;
using Planet.Model.Options;
using Planet.Tools;
using protocol;

namespace Planet.Service.Options
{
    public interface IOptionsService
    {
        event Action ChangeEnableAutoHighlightMyChunks;
        event Action ChangeSkinSucceeded;
        event Action ChangeTimeAutoHideMyChunks;
        event Action OptionsSaved;
        event Action ChangeUserAuthPasswordSucceeded;
        /// <summary>
        /// Failure carries an ActionError, as UpdateUserAccountFailed does.
        /// </summary>
        event Action<ActionError> ChangeUserAuthPasswordFailed;
        event Action ChangeEnableFPS;   
        event Action UpdateUserAccountSucceeded;
        event Action<ActionError> UpdateUserAccountFailed;

        /// <summary>
        /// Read-only here; the setters below are the write side.
        /// </summary>
        IOptions Options { get; }

        /// <summary>
        /// Separate from SetNickname among the setters; the interface does not link the two.
        /// </summary>
        void ChangeNickname(string username);
        void ChangeUserAuthPassword(string oldPassword, string newPassword);
        /// <summary>
        /// Takes the skin id as a long, while SetSkin below takes no argument.
        /// </summary>
        void ChangeSkin(long skinId);
        void DeletePref(string key);
        void LogOut();
        void Reset();
        void Save();

        /// <summary>
        /// Maps int keys to the same string and int pair type that IConnectionManager uses for
        /// CurrentAddress.
        /// </summary>
        void SetAkkaServerAddresses(Dictionary<int, Couple<string, int>> value);
        void SetApplicationIsStarted(bool value);
        void SetAverageFPSInterval(int value);
        void SetBannerAdsCallsCount(int value);
        void SetChangesRollbackWarningAlwaysShow(bool value);
        void SetChatFilterSelection(List<string> selectedItems);
        void SetChatMessageColor(string value);
        void SetChunkletLookRadius(int value);
        void SetCreativeSpawnZoneWarningAlwaysShow(bool value);
        /// <summary>
        /// Takes a string-to-string dictionary, while SetIOSDeferredPurchases takes a plain string
        /// list.
        /// </summary>
        void SetDeferredPurchases(Dictionary<string, string> value);
        void SetDisableNight(bool value);
        void SetEnableAutoHighlightMyChunks(bool value);
        void SetEnableChat(bool value);
        void SetEnableClouds(bool value);
        void SetEnableShadowProjector(bool enable);
        void SetEnableFPS(bool value);
        void SetEnableThirdPersonCamera(bool value);
        /// <summary>
        /// Muting is set for one player id at a time.
        /// </summary>
        void SetEnemyMuted(long playerId, bool isMuted);
        void SetFacebookId(string facebookId);
        void SetFacebookName(string facebookName);
        void SetFancyGraphics(bool value);
        void SetFieldOfView(int value);
        void SetFullscreenAdsCallsCount(int value);
        void SetGamesStarted(int value);
        void SetHadEverRentedChunk(bool value);
        void SetHasEverChangedSkin(bool value);
        void SetHideMovePad(bool value);
        void SetHighlightRentedChunks(int value);
        void SetHorizontalMovementMode(bool value);
        void SetInvertYAxis(bool value);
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
        /// Volumes are floats here and in SetSoundVolume, with no declared range.
        /// </summary>
        void SetMusicVolume(float value);
        void SetNickname(string value);
        void SetNotificationIds(List<int> value);
        void SetParentalControlConfirmationCode(int value);
        void SetParentalControlEmail(string value);
        void SetParentalControlPassword(string value);
        void SetRateUsPeriod(int value);
        void SetRewardedAdsCallsCount(int value);
        void SetSkin();
        void SetSoundVolume(float value);
        void SetSpawnZoneWarningAlwaysShow(bool value);
        void SetTexturePack(TexturePack texturePack);
        void SetThirdPersonCameraDistance(int value);
        void SetTutorialEnabled(bool value);
        void SetUserAuthId(long value);
        void SetUserAuthKey(string value);
        void SetUserAuthEmail(string value);
        void SetLoginSucceededCounter(int value);
        void SetLastPlayedGameConfigurationMode(int value);
        /// <summary>
        /// Both increment and decrement take autoReset; no bounds for the distance are declared
        /// here.
        /// </summary>
        void IncrementThirdPersonCameraDistance(bool autoReset);
        void DecrementThirdPersonCameraDistance(bool autoReset);
    }
}
