/*
 * Keeps an in-memory options model and Unity PlayerPrefs in step, and relays account changes to
 * and from the server. Initialize reads every stored key into the IEditableOptions model, filling
 * in defaults. Each public setter updates the model first and then writes the matching PlayerPrefs
 * key. Save flushes the keys to disk. Nickname, skin and password changes are sent as actions
 * through IProcessActionService. Their results come back through the account's Updated event and
 * the process event callbacks, and are raised again as this class's events. Initialize runs in the
 * constructor and again after DeletePref and Reset.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using Planet.Enums.View;
using Planet.Tools;
using Planet.Enums;
using static Planet.Enums.Constants;
using Planet.Model.Options;
using Planet.Model.Store;
using Planet.Service.Network;
using Planet.Service.Skin;
using Planet.Tools.Extensions;
using protocol;
using UnityEngine;

namespace Planet.Service.Options
{
	public class OptionsService : IOptionsService
	{
        #region [Static Fileds, Constants]
        /// <summary>
        /// Rate-us period applied by the stored-build-number migration in Initialize.
        /// </summary>
        private const int FirstTimeRateUsPeriod = 5;
        /// <summary>
        /// Default for the "RateUsPeriod" key when it has never been written.
        /// </summary>
        public const int NextTimeRateUsPeriod = 10;
        #endregion

        #region [Fileds, Constants]
        /// <summary>
        /// Upper clamp for SetGamesStartedAfterDeath, and the default for "GamesStartedAfterDeath"
        /// on load.
        /// </summary>
        public const int GamesWithoutDeathForShowRateUs = 2;
		private readonly IAccount _account;
        private readonly IEditableOptions _options;
        private readonly IProcessActionService _processActionService;
        private readonly IProcessEventService _processEventService;
		private readonly ISkinService _skinService;

        /// <summary>
        /// Build number read from the "BuildNumber" key. Initialize compares it with 53 to decide
        /// whether to run the migration branch, then overwrites it with 53.
        /// </summary>
        private int _buildNumber;
		/// <summary>
		/// Set by SetIsNotificationEnabled and cleared by Save. OptionsSaved is raised only when
		/// this flag is set at save time.
		/// </summary>
		private bool _notificationSettingChanged;
		#endregion

        #region [Constructor]
        /// <summary>
        /// The handlers are subscribed before Initialize runs. The account's coins are pushed only
        /// after Initialize, because Initialize is what loads Coins from the "Coins" key into the
        /// model.
        /// </summary>
        public OptionsService(IEditableOptions options, ISkinService skinService, IAccount account, IProcessActionService processActionService, IProcessEventService processEventService)
        {
            _processActionService = processActionService;
            _processEventService = processEventService;
            _skinService = skinService;
            _options = options;
            _account = account;
            _account.Updated += AccountOnUpdated;
            _processEventService.ActionFailed += ProcessEventServiceOnActionFailed;
            _processEventService.ActionSucceeded += ProcessEventServiceOnActionSucceeded;
            Initialize();
            _account.SetCoins(_options.Coins);
        }
        #endregion

        #region [Events]
        public event Action ChangeEnableAutoHighlightMyChunks;

        public event Action<ActionError> UpdateUserAccountFailed;

        public event Action UpdateUserAccountSucceeded;

        public event Action ChangeSkinSucceeded;

        public event Action ChangeTimeAutoHideMyChunks;
        public event Action OptionsSaved;
        public event Action ChangeUserAuthPasswordSucceeded;

		public event Action<ActionError> ChangeUserAuthPasswordFailed;
        public event Action ChangeEnableFPS;

        #endregion

        #region [Properties]
        /// <summary>
        /// Exposes the same object the setters mutate, as the read-only interface. Callers see each
        /// change as soon as a setter returns.
        /// </summary>
        public IOptions Options
        {
            get { return _options; }
        }

        #endregion

        #region [Public Methods]
        /// <summary>
        /// Sends an account update carrying only the username. The other arguments are null,
        /// Gender.NotSpecified or 0. The new name reaches the model later, through
        /// AccountOnUpdated, and not here.
        /// </summary>
        public void ChangeNickname(string username)
        {
            _processActionService.UpdateUserAccountAction(username, null, null, Gender.NotSpecified, 0, null);
        }

        /// <summary>
        /// The outcome arrives asynchronously through ProcessEventServiceOnActionSucceeded or
        /// ProcessEventServiceOnActionFailed, as ChangeUserAuthPasswordSucceeded or
        /// ChangeUserAuthPasswordFailed.
        /// </summary>
        public void ChangeUserAuthPassword(string oldPassword, string newPassword)
        {
            _processActionService.ChangePasswordAction(oldPassword, newPassword);
        }

        public void ChangeSkin(long skinId)
        {
            // If the requested skin is already the current one, no request is sent and success is
            // raised at once. Otherwise the request is sent, and success is raised later from
            // AccountOnUpdated.
            if (_options.Skin == skinId)
            {
                OnChangeSkinSucceeded();
                return;
            }

            _processActionService.UpdateUserAccountAction(null, skinId, null, Gender.NotSpecified, 0, null);
            // Marked as changed as soon as the request is sent, before the server answers.
            SetHasEverChangedSkin(true);
        }

        /// <summary>
        /// Re-running Initialize reloads the model, so the removed key falls back to its default in
        /// memory too.
        /// </summary>
        public void DeletePref(string key)
        {
            PlayerPrefs.DeleteKey(key);
            Initialize();
        }

        /// <summary>
        /// Logging out only resets the skin, to 0, in both the model and the "Skin" key. Auth
        /// values are left as they are.
        /// </summary>
        public void LogOut()
        {
            SetSkin(0L);
        }

        public void Reset()
        {
            // Clears every key named by a field value of Prefs, then every key named after an
            // OptionsItemType member.
            foreach (FieldInfo field in typeof(Prefs).GetFields())
            {
                PlayerPrefs.DeleteKey(field.GetRawConstantValue().ToString());
            }

            foreach (OptionsItemType itemType in Enum.GetValues(typeof(OptionsItemType)))
            {
                PlayerPrefs.DeleteKey(itemType.ToString());
            }

            // The model still holds the values from before the keys were deleted. Writing them
            // back through the setters keeps identity, account, purchase and ad-counter data,
            // while every other setting returns to its default when Initialize runs below.
            SetNickname(Options.Nickname);
            SetSkin(Options.Skin);
            // Parental-control values and the chat switch are restored only when a parental
            // password is set. Without one, they fall back to defaults.
            if (!string.IsNullOrEmpty(Options.ParentalControlPassword))
            {
                SetParentalControlPassword(Options.ParentalControlPassword);
                SetParentalControlConfirmationCode(Options.ParentalControlConfirmationCode);
                SetParentalControlEmail(Options.ParentalControlEmail);
                SetEnableChat(Options.EnableChat);
            }

            // This sets only the model and does not write the "UniqueIdentifier" key. If that key
            // was deleted above, Initialize will generate a new identifier.
            _options.SetUniqueIdentifier(Options.UniqueIdentifier);
            SetUserAuthId(Options.UserAuthId);
            SetUserAuthKey(Options.UserAuthKey);
            SetUserAuthEmail(Options.UserAuthEmail);
            SetAkkaServerAddresses(Options.AkkaServerAddresses);
            SetApplicationIsStarted(Options.ApplicationIsStarted);
            SetBannerAdsCallsCount(Options.BannerAdsCallsCount);
            SetDeferredPurchases(Options.DeferredPurchases);
            SetFacebookId(Options.FacebookId);
            SetFacebookName(Options.FacebookName);
            SetFullscreenAdsCallsCount(Options.FullscreenAdsCallsCount);
            SetGamesStarted(Options.GamesStarted);
            SetGamesStartedAfterDeath(Options.GamesStartedAfterDeath);
            SetHadEverRentedChunk(Options.HadEverRentedChunk);
            SetIOSDeferredPurchases(Options.IOSDeferredPurchases);
            SetIsRated(Options.IsRated);
            SetLastGameType(Options.LastGameType);
            SetLastConnectionGameType(Options.LastConnectionGameType);
            SetLastMapType(Options.LastMapType);
            SetLastPlayedGameConfigurationMode(Options.LastPlayedGameConfigurationMode);
            SetLastSessionType(Options.LastSessionType);
            SetNotificationIds(Options.NotificationIds);
            Initialize();
        }

        /// <summary>
        /// Flushes PlayerPrefs on every call. OptionsSaved is raised only on the first save after a
        /// notification-setting change.
        /// </summary>
        public void Save()
        {
            PlayerPrefs.Save();
            if (!_notificationSettingChanged)
            {
                return;
            }

            _notificationSettingChanged = false;
            OnOptionsSaved();
        }

        public void SetAkkaServerAddresses(Dictionary<int, Couple<string, int>> value)
        {
            // The message lambda yields null when the string is empty, so an empty address set
            // produces no formatted text.
            string addresses = value.ToSemicolonSeparatedString();
            SLogger.Log(SLogger.LogComponents.GameConfiguration,
                () => !string.IsNullOrEmpty(addresses) ? string.Format("Saving server addresses: {0}", addresses) : null);
            _options.SetAkkaServerAddress(value);
            // Written under the key "AkkaServerAdres". Initialize reads the same key and parses it
            // with FromSemicolonSeparatedStringToDictionary.
            PlayerPrefs.SetString("AkkaServerAdres", addresses);
        }

        public void SetApplicationIsStarted(bool value)
        {
            _options.SetApplicationIsStarted(value);
            PlayerPrefs.SetInt("ApplicationIsStarted", value ? 1 : 0);
        }

        public void SetBannerAdsCallsCount(int value)
        {
            _options.SetBannerAdsCallsCount(value);
            PlayerPrefs.SetInt("BannerAdsCallsCount", value);
        }

        public void SetChangesRollbackWarningAlwaysShow(bool value)
        {
            _options.SetChangesRollbackWarningAlwaysShow(value);
            PlayerPrefs.SetInt("ChangesRollbackWarningAlwaysShow", value ? 1 : 0);
        }

        /// <summary>
        /// Writes the value read back from the model rather than the argument.
        /// </summary>
        public void SetChatMessageColor(string value)
        {
            _options.SetChatMessageColor(value);
            PlayerPrefs.SetString("ChatMessageColor", _options.ChatMessageColor);
        }

        /// <summary>
        /// Clamped to 2..MaxChunkletRadius before storing. For example, 7 with a maximum of 5
        /// stores 5, and 1 stores 2. The clamped model value is what gets written under
        /// "ChunkLoadRadius".
        /// </summary>
        public void SetChunkletLookRadius(int value)
        {
            _options.SetChunkletLookRadius(MathU.Clamp(value, 2, _options.MaxChunkletRadius));
            PlayerPrefs.SetInt("ChunkLoadRadius", _options.ChunkletLookRadius);
        }

        public void SetCreativeSpawnZoneWarningAlwaysShow(bool value)
        {
            _options.SetCreativeSpawnZoneWarningAlwaysShow(value);
            PlayerPrefs.SetInt("CreativeSpawnZoneWarningAlwaysShow", value ? 1 : 0);
        }

        /// <summary>
        /// Serialized as key|value pairs joined by ';'. For example, {a:1, b:2} becomes "a|1;b|2".
        /// Initialize parses this format back.
        /// </summary>
        public void SetDeferredPurchases(Dictionary<string, string> value)
        {
            _options.SetDeferredPurchases(value);
            var builder = new StringBuilder();
            foreach (KeyValuePair<string, string> purchase in value)
            {
                builder.Append(purchase.Key);
                builder.Append("|");
                builder.Append(purchase.Value);
                builder.Append(";");
            }

            // Drops the trailing ';' left by the loop. It is guarded so that an empty dictionary
            // does not call Remove on an empty builder.
            if (value.Count > 0)
            {
                builder.Remove(builder.Length - 1, 1);
            }

            PlayerPrefs.SetString("DeferredPurchases", builder.ToString());
        }

        public void SetDisableNight(bool value)
        {
            _options.SetDisableNight(value);
            PlayerPrefs.SetInt("DisableNight", value ? 1 : 0);
        }

        public void SetEnableAutoHighlightMyChunks(bool value)
        {
            _options.SetEnableAutoHighlightMyChunks(value);
            // The event fires before the key is written. Handlers read the new value from the
            // model.
            OnChangeEnableAutoHighlightMyChunks();
            PlayerPrefs.SetInt("EnableAutoHighlightMyChunks", _options.EnableAutoHighlightMyChunks ? 1 : 0);
        }

        public void SetEnableThirdPersonCamera(bool value)
        {
            _options.SetEnableThirdPersonCamera(value);
            PlayerPrefs.SetInt("EnableThirdPersonCamera", _options.EnableThirdPersonCamera ? 1 : 0);
        }

        public void SetThirdPersonCameraDistance(int value)
        {
            _options.SetThirdPersonCameraDistance(value);
            PlayerPrefs.SetInt("ThirdPersonCameraDistance", value);
        }

        /// <summary>
        /// Steps through distances 1 to 3 in third person. Example with the camera enabled: 1→2,
        /// 2→3, and at 3 only autoReset switches third person off and sets 1. When third person is
        /// off, it is switched on at distance 1 whether or not autoReset is set.
        /// </summary>
        public void IncrementThirdPersonCameraDistance(bool autoReset)
        {
            if (Options.EnableThirdPersonCamera && Options.ThirdPersonCameraDistance < 3)
            {
                SetThirdPersonCameraDistance(Options.ThirdPersonCameraDistance + 1);
            }
            else if (autoReset || !Options.EnableThirdPersonCamera)
            {
                SetEnableThirdPersonCamera(!Options.EnableThirdPersonCamera);
                SetThirdPersonCameraDistance(1);
            }
        }

        /// <summary>
        /// Mirror of the increment path. Enabled at 3→2, 2→1, and enabled at 1 switches third
        /// person off with distance 3. When third person is off, only autoReset switches it on, at
        /// distance 3. Otherwise nothing changes.
        /// </summary>
        public void DecrementThirdPersonCameraDistance(bool autoReset)
        {
            if (Options.EnableThirdPersonCamera && Options.ThirdPersonCameraDistance > 1)
            {
                SetThirdPersonCameraDistance(Options.ThirdPersonCameraDistance - 1);
            }
            else if (autoReset || Options.EnableThirdPersonCamera)
            {
                SetEnableThirdPersonCamera(!Options.EnableThirdPersonCamera);
                SetThirdPersonCameraDistance(3);
            }
        }

        public void SetChatFilterSelection(List<string> selectedItems)
        {
            _options.SetChatFilterSelection(selectedItems);
            // Joined with ';'. Initialize splits on ';' and drops empty entries.
            PlayerPrefs.SetString("ChatFilterSelection", string.Join(";", selectedItems.ToArray()));
        }

        public void SetLoginSucceededCounter(int value)
        {
            _options.SetLoginSucceededCounter(value);
            PlayerPrefs.SetInt("LoginSucceededCounter", value);
            // Unlike most setters, this flushes PlayerPrefs immediately rather than waiting for
            // Save.
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Mutates the list exposed by Options directly, with no model setter. The Contains checks
        /// keep each id at most once, and removing an absent id does nothing.
        /// </summary>
        public void SetEnemyMuted(long playerId, bool isMuted)
        {
            if (isMuted)
            {
                if (!Options.MutedEnemyIds.Contains(playerId))
                {
                    Options.MutedEnemyIds.Add(playerId);
                }
            }
            else if (Options.MutedEnemyIds.Contains(playerId))
            {
                Options.MutedEnemyIds.Remove(playerId);
            }

            List<string> ids = Options.MutedEnemyIds.ConvertAll(i => i.ToString());
            // Persisted '-'-separated. For example, [5, 12] becomes "5-12". Initialize splits on
            // '-' and parses each part as a long.
            string joined = string.Join("-", ids.ToArray());
            PlayerPrefs.SetString("MutedEnemyIds", joined);
        }

        public void SetEnableChat(bool value)
        {
            _options.SetEnableChat(value);
            PlayerPrefs.SetInt("EnableChat", value ? 1 : 0);
        }

        public void SetEnableClouds(bool value)
        {
            _options.SetEnableClouds(value);
            // The clouds flag is stored under the key "EnableSkies".
            PlayerPrefs.SetInt("EnableSkies", value ? 1 : 0);
        }

        public void SetFancyGraphics(bool value)
        {
            _options.SetFancyGraphics(value);
            PlayerPrefs.SetInt("FancyGraphics", value ? 1 : 0);
        }

        public void SetEnableFPS(bool value)
        {
            _options.SetEnableFPS(value);
            // Raised before the key is written, after the model is updated.
            OnChangeEnableFPS();
            PlayerPrefs.SetInt("EnableFPS", value ? 1 : 0);
        }

        public void SetAverageFPSInterval(int value)
        {
            _options.SetAverageFPSInterval(value);
            // The interval value is stored under the key "EnableAverageFPS".
            PlayerPrefs.SetInt("EnableAverageFPS", value);
        }

        public void SetFacebookId(string facebookId)
        {
            _options.SetFacebookId(facebookId);
            PlayerPrefs.SetString("FacebookIdKey", facebookId);
        }

        public void SetFacebookName(string facebookName)
        {
            _options.SetFacebookName(facebookName);
            PlayerPrefs.SetString("FacebookNameKey", facebookName);
        }

        public void SetFieldOfView(int value)
        {
            // Clamped to 30..110. For example, 120 stores 110. The clamped model value is what
            // gets written.
            _options.SetFieldOfView(MathU.Clamp(value, 30, 110));
            PlayerPrefs.SetInt("FieldOfView", _options.FieldOfView);
        }

        public void SetFullscreenAdsCallsCount(int value)
        {
            _options.SetFullscreenAdsCallsCount(value);
            PlayerPrefs.SetInt("FullscreenAdsCallsCount", value);
        }

        public void SetGamesStarted(int value)
        {
            _options.SetGamesStarted(value);
            PlayerPrefs.SetInt("GamesStarted", value);
        }

        public void SetGamesStartedAfterDeath(int count)
        {
            // Clamped to 0..GamesWithoutDeathForShowRateUs. For example, 5 becomes 2 and -1
            // becomes 0. The same clamped count goes to both the model and the key.
            count = MathU.Clamp(count, 0, GamesWithoutDeathForShowRateUs);
            _options.SetGamesStartedAfterDeath(count);
            PlayerPrefs.SetInt("GamesStartedAfterDeath", count);
        }

        public void SetHideMovePad(bool value)
        {
            _options.SetHideMovePad(value);
            PlayerPrefs.SetInt("HideMovePad", value ? 1 : 0);
        }

        public void SetHighlightRentedChunks(int value)
        {
            _options.SetHighlightRentedChunks(value);
            // Raises ChangeTimeAutoHideMyChunks, and writes the value under "AutoHideMyChunks".
            // Initialize reads that key back with a default of 10.
            OnChangeTimeAutoHideMyChunks();
            PlayerPrefs.SetInt("AutoHideMyChunks", value);
        }

        public void SetHorizontalMovementMode(bool value)
        {
            _options.SetHorizontalMovementMode(value);
            // Writes the model's value after the set rather than the argument.
            PlayerPrefs.SetInt("HorizontalMovementMode", _options.HorizontalMovementMode ? 1 : 0);
        }

        public void SetInvertYAxis(bool value)
        {
            _options.SetInvertYAxis(value);
            PlayerPrefs.SetInt("InvertYAxis", value ? 1 : 0);
        }

        public void SetIOSDeferredPurchases(List<string> value)
        {
            _options.SetIOSDeferredPurchases(value);
            PlayerPrefs.SetString("IOSDeferredPurchases", string.Join(";", value.ToArray()));
        }

        public void SetIsFlying(bool value)
        {
            _options.SetIsFlying(value);
            PlayerPrefs.SetInt("IsFlying", value ? 1 : 0);
        }

        public void SetIsLeftHandedMode(bool value)
        {
            _options.SetIsLeftHandedMode(value);
            PlayerPrefs.SetInt("LeftHandedMode", value ? 1 : 0);
        }

        public void SetIsNotificationEnabled(bool value)
        {
            _options.SetIsNotificationEnabled(value);
            PlayerPrefs.SetInt("NotificationEnabled", value ? 1 : 0);
            // Flags the next Save to raise OptionsSaved.
            _notificationSettingChanged = true;
        }

        public void SetIsRated(bool value)
        {
            _options.SetIsRated(value);
            PlayerPrefs.SetInt("Rated", value ? 1 : 0);
        }

        public void SetIsSplitControlMode(bool value)
        {
            _options.SetIsSplitControlMode(value);
            PlayerPrefs.SetInt("SplitControlsMode", value ? 1 : 0);
        }

        public void SetLanguage(string value)
        {
            _options.SetLanguage(value);
            // Stores CurrentLanguage read back from the model, not the argument itself.
            PlayerPrefs.SetString("Language", _options.CurrentLanguage);
        }

        public void SetLastGameType(GameType gameType)
        {
            _options.SetLastGameType(gameType);
            // Stored as the enum name. Initialize parses it with Enum.Parse, ignoring case, and
            // defaults to Survival.
            PlayerPrefs.SetString("LastGameType", _options.LastGameType.ToString());
        }

        public void SetLastConnectionGameType(GameType gameType)
        {
            _options.SetLastConnectionGameType(gameType);
            PlayerPrefs.SetString("LastConnectionGameType", _options.LastConnectionGameType.ToString());
        }

        public void SetLastMapType(MapType mapType)
        {
            _options.SetLastMapType(mapType);
            // Stored as the enum's integer value. Initialize casts the int back, with 0 when the
            // key is missing.
            PlayerPrefs.SetInt("LastMapType", (int)mapType);
        }

        public void SetLastPlayedGameConfigurationMode(int value)
        {
            _options.SetLastPlayedGameConfigurationMode(value);
            PlayerPrefs.SetInt("LastPlayedGameConfigurationMode", value);
        }

        public void SetLastSessionType(SessionType sessionType)
        {
            _options.SetLastSessionType(sessionType);
            PlayerPrefs.SetInt("LastSessionType", (int)sessionType);
        }

        public void SetLastShownTip(int value)
        {
            _options.SetLastShownTip(value);
            PlayerPrefs.SetInt("LastShownTip", value);
        }

        public void SetMusicVolume(float value)
        {
            // The model receives the value clamped to 0..1, while the raw argument is what gets
            // written under "MusicValue". Initialize reads "MusicValue" back without clamping.
            _options.SetMusicVolume(MathU.Clamp01(value));
            PlayerPrefs.SetFloat("MusicValue", value);
        }

        public void SetNickname(string value)
        {
            _options.SetNickname(value);
            PlayerPrefs.SetString("PlayerName", value);
        }

        public void SetNotificationIds(List<int> value)
        {
            _options.SetNotificationIds(value);
            // Persisted '-'-separated, for example [3, 7] becomes "3-7". Initialize reads the
            // string back with int.Parse.
            List<string> ids = value.ConvertAll(i => i.ToString());
            string joined = string.Join("-", ids.ToArray());
            PlayerPrefs.SetString("NotificationIds", joined);
        }

        public void SetParentalControlConfirmationCode(int value)
        {
            _options.SetParentalControlConfirmationCode(value);
            PlayerPrefs.SetInt("ParentalControlConfirmationCode", value);
        }

        public void SetParentalControlEmail(string value)
        {
            _options.SetParentalControlEmail(value);
            PlayerPrefs.SetString("ParentalControlEmail", value);
        }

        public void SetParentalControlPassword(string value)
        {
            _options.SetParentalControlPassword(value);
            PlayerPrefs.SetString("ParentalControlPassword", value);
        }

        public void SetUserAuthEmail(string value)
        {
            _options.SetUserAuthEmail(value);
            // The key is the enum member's name, the same string Initialize reads.
            PlayerPrefs.SetString(OptionsItemType.UserAuthEmail.ToString(), value);
        }

        public void SetRateUsPeriod(int value)
        {
            _options.SetRateUsPeriod(value);
            PlayerPrefs.SetInt("RateUsPeriod", value);
        }

        public void SetRewardedAdsCallsCount(int value)
        {
            _options.SetRewardedAdsCallsCount(value);
            PlayerPrefs.SetInt("RewardedAdsCallsCount", value);
        }

        /// <summary>
        /// Looks up the account's current skin in the skin service. The skin is stored only when a
        /// pack is found. Otherwise the model and the "Skin" key keep their old value and an error
        /// is logged.
        /// </summary>
        public void SetSkin()
        {
            IExchangeStoreItem skinPack = _skinService.GetSkinPackBySkinId(_account.Skin);
            if (skinPack != null)
            {
                SetSkin(_account.Skin);
            }
            else
            {
                SLogger.LogError(SLogger.LogComponents.Store, "Incorrect skin id, can't find skin pack or SkinService wasn't initialized");
            }
        }

        public void SetSoundVolume(float value)
        {
            _options.SetSoundVolume(MathU.Clamp01(value));
            // As with music, the model gets the value clamped to 0..1, and the raw argument is
            // written. On load, Initialize clamps "SoundValue" to 0..0.3. A stored 0.8 therefore
            // loads as 0.3.
            PlayerPrefs.SetFloat("SoundValue", value);
        }

        public void SetSpawnZoneWarningAlwaysShow(bool value)
        {
            _options.SetSpawnZoneWarningAlwaysShow(value);
            PlayerPrefs.SetInt("SpawnZoneWarningAlwaysShow", _options.SpawnZoneWarningAlwaysShow ? 1 : 0);
        }

        public void SetHadEverRentedChunk(bool value)
        {
            _options.SetHadEverRentedChunk(value);
            PlayerPrefs.SetInt("HadEverRentedChunk", value ? 1 : 0);
        }

        public void SetHasEverChangedSkin(bool value)
        {
            _options.SetHasEverChangedSkin(value);
            PlayerPrefs.SetInt("HasEverChangedSkin", value ? 1 : 0);
        }

        public void SetTexturePack(TexturePack texturePack)
        {
            _options.SetTexturePack(texturePack);
            PlayerPrefs.SetInt("TexturePack", (int)texturePack);
        }

        public void SetTutorialEnabled(bool value)
        {
            _options.SetTutorialEnabled(value);
            PlayerPrefs.SetInt("TutorialEnabled", _options.TutorialEnabled ? 1 : 0);
        }

        public void SetUserAuthId(long value)
        {
            _options.SetUserAuthId(value);
            // PlayerPrefs has no long type, so the id is stored as an invariant-culture string.
            // Initialize parses it back with long.Parse, defaulting to "-1".
            PlayerPrefs.SetString("AkkaServerAuthId", value.ToString(CultureInfo.InvariantCulture));
        }

        public void SetUserAuthKey(string value)
        {
            _options.SetUserAuthKey(value);
            PlayerPrefs.SetString("AkkaServerAuthKey", value);
        }

        public void SetEnableShadowProjector(bool enable)
        {
            _options.SetEnableShadowProjector(enable);
            PlayerPrefs.SetInt(OptionsItemType.EnableShadowProjector.ToString(), enable ? 1 : 0);
        }
        #endregion

        #region [Private Methods]
        private void SetCoins(long value)
        {
            // Coins are stored with SetFloat. Initialize reads them back with GetFloat and
            // truncates to long.
            _options.SetCoins(value);
            PlayerPrefs.SetFloat("Coins", value);
        }

        /// <summary>
        /// Runs on every account update. It copies coins, name and skin from the account into
        /// options and PlayerPrefs, then raises both skin-changed and account-updated success. A
        /// server reply to ChangeNickname or ChangeSkin reaches listeners this way.
        /// </summary>
        private void AccountOnUpdated()
        {
            SetCoins(_account.Coins);
            SetNickname(_account.PlayerName);
            SetSkin();
            OnChangeSkinSucceeded();
            OnUpdateUserAccountSucceeded();
        }

        /// <summary>
        /// Only password changes are handled here. Success of UpdateUserAccount is raised from
        /// AccountOnUpdated instead.
        /// </summary>
        private void ProcessEventServiceOnActionSucceeded(pMessage.Type actionType)
        {
            if (actionType == pMessage.Type.ChangePassword)
            {
                OnChangeUserAuthPasswordSucceeded();
            }
        }

        private void ProcessEventServiceOnActionFailed(ActionError actionError, pMessage.Type type)
        {
            // Failures of any other action type are ignored.
            switch (type)
            {
                case pMessage.Type.ChangePassword:
                    OnChangeUserAuthPasswordFailed(actionError);
                    break;
                case pMessage.Type.UpdateUserAccount:
                    OnUpdateUserAccountFailed(actionError);
                    break;
            }
        }

        /// <summary>
        /// Appends four random bytes, each formatted as two lowercase hex digits, to the device
        /// identifier. The suffix is therefore always 8 characters.
        /// </summary>
        private string GenerateUniqueIdentifier()
        {
            string suffix = string.Empty;
            var bytes = new byte[4];
            for (int i = 0; i < 4; i++)
            {
                bytes[i] = (byte)UnityEngine.Random.Range(0, 255);
                suffix += bytes[i].ToString("x2");
            }

            return SystemInfo.deviceUniqueIdentifier + suffix;
        }

        /// <summary>
        /// Reads every option from PlayerPrefs into the model, using the second argument of each
        /// Get call as the default when the key is missing. Most values go straight to the model
        /// setters, so loading does not rewrite keys. The few calls to this class's own setters,
        /// such as SetIsLeftHandedMode, SetLanguage and SetParentalControlConfirmationCode, also
        /// write their key.
        /// </summary>
        private void Initialize()
        {
            // Must run once per Initialize, because the check itself records today's date as a
            // side effect.
            _options.SetIsFirstApplicationStartToday(CheckFirstStartGameToDay());
            _options.SetHorizontalMovementMode(PlayerPrefs.GetInt("HorizontalMovementMode", 1) == 1);
            _options.SetMusicVolume(PlayerPrefs.GetFloat("MusicValue", 0.8f));
            _options.SetSoundVolume(MathU.Clamp(PlayerPrefs.GetFloat("SoundValue", 0.3f), 0f, 0.3f));
            _options.SetNickname(PlayerPrefs.GetString("PlayerName"));
            _options.SetSkin(PlayerPrefs.GetInt("Skin"));
            _options.SetInvertYAxis(PlayerPrefs.GetInt("InvertYAxis") == 1);
            // Left-handed mode is forced off, and that value is written to its key, on every
            // Initialize whatever was stored.
            SetIsLeftHandedMode(false);
            _options.SetIsSplitControlMode(PlayerPrefs.GetInt("SplitControlsMode") == 1);
            _options.SetIsNotificationEnabled(PlayerPrefs.GetInt("NotificationEnabled", 1) == 1);
            _options.SetIsRated(PlayerPrefs.GetInt("Rated") == 1);
            _options.SetApplicationIsStarted(PlayerPrefs.GetInt("ApplicationIsStarted", 0) == 1);
            _options.SetHadEverRentedChunk(PlayerPrefs.GetInt("HadEverRentedChunk", 0) == 1);
            _options.SetHasEverChangedSkin(PlayerPrefs.GetInt("HasEverChangedSkin", 0) == 1);
            _options.SetRateUsPeriod(PlayerPrefs.GetInt("RateUsPeriod", NextTimeRateUsPeriod));
            _options.SetGamesStarted(PlayerPrefs.GetInt("GamesStarted", 0));
            _options.SetGamesStartedAfterDeath(PlayerPrefs.GetInt("GamesStartedAfterDeath", GamesWithoutDeathForShowRateUs));
            _options.SetBannerAdsCallsCount(PlayerPrefs.GetInt("BannerAdsCallsCount", 0));
            _options.SetFullscreenAdsCallsCount(PlayerPrefs.GetInt("FullscreenAdsCallsCount", 0));
            _options.SetRewardedAdsCallsCount(PlayerPrefs.GetInt("RewardedAdsCallsCount", 0));
            // Held in the field rather than the model, for the migration check further down.
            _buildNumber = PlayerPrefs.GetInt("BuildNumber", 0);
            _options.SetIsFlying(PlayerPrefs.GetInt("IsFlying", 0) == 1);
            _options.SetLastShownTip(PlayerPrefs.GetInt("LastShownTip", -1));
            _options.SetEnableShadowProjector(PlayerPrefs.GetInt(OptionsItemType.EnableShadowProjector.ToString(), 0) == 1);

            string serverAddresses = PlayerPrefs.GetString("AkkaServerAdres");
            if (!string.IsNullOrEmpty(serverAddresses))
            {
                // Skipped when the key is empty, so the model keeps whatever addresses it already
                // holds.
                _options.SetAkkaServerAddress(serverAddresses.FromSemicolonSeparatedStringToDictionary());
            }

            _options.SetTutorialEnabled(PlayerPrefs.GetInt("TutorialEnabled", 1) == 1);
            _options.SetLastGameType((GameType)Enum.Parse(typeof(GameType), PlayerPrefs.GetString("LastGameType", GameType.Survival.ToString()), true));
            _options.SetLastConnectionGameType((GameType)Enum.Parse(typeof(GameType), PlayerPrefs.GetString("LastConnectionGameType", GameType.Survival.ToString()), true));
            _options.SetLastMapType((MapType)PlayerPrefs.GetInt("LastMapType"));
            _options.SetLastPlayedGameConfigurationMode(PlayerPrefs.GetInt("LastPlayedGameConfigurationMode", 0));
            _options.SetHideMovePad(PlayerPrefs.GetInt("HideMovePad") == 1);
            _options.SetChatMessageColor(PlayerPrefs.GetString("ChatMessageColor", "1;1;1"));
            _options.SetHighlightRentedChunks(PlayerPrefs.GetInt("AutoHideMyChunks", 10));
            _options.SetThirdPersonCameraDistance(PlayerPrefs.GetInt("ThirdPersonCameraDistance", 1));
            // The default depends on the device: on when DeviceInfo.IsPowerfulDevice is true, off
            // otherwise. A stored value always wins.
            _options.SetEnableClouds(PlayerPrefs.GetInt("EnableSkies", DeviceInfo.IsPowerfulDevice ? 1 : 0) == 1);
            _options.SetFancyGraphics(PlayerPrefs.GetInt("FancyGraphics", 0) == 1);
            _options.SetCreativeSpawnZoneWarningAlwaysShow(PlayerPrefs.GetInt("CreativeSpawnZoneWarningAlwaysShow", 1) == 1);
            _options.SetEnableAutoHighlightMyChunks(PlayerPrefs.GetInt("EnableAutoHighlightMyChunks", 1) == 1);
            _options.SetEnableThirdPersonCamera(PlayerPrefs.GetInt("EnableThirdPersonCamera", 0) == 1);
            _options.SetSpawnZoneWarningAlwaysShow(PlayerPrefs.GetInt("SpawnZoneWarningAlwaysShow", 1) == 1);
            _options.SetChangesRollbackWarningAlwaysShow(PlayerPrefs.GetInt("ChangesRollbackWarningAlwaysShow", 1) == 1);
            _options.SetFieldOfView(PlayerPrefs.GetInt("FieldOfView", 60));
            _options.SetDisableNight(PlayerPrefs.GetInt("DisableNight", 0) == 1);
            _options.SetTexturePack((TexturePack)PlayerPrefs.GetInt("TexturePack", 0));

            // RemoveEmptyEntries turns a missing or empty key into an empty list instead of a list
            // holding one empty string.
            string[] notificationIds = PlayerPrefs.GetString("NotificationIds", string.Empty).Split(new[] { "-" }, StringSplitOptions.RemoveEmptyEntries);
            _options.SetNotificationIds(notificationIds.ToList().ConvertAll<int>(int.Parse));
            string[] mutedEnemyIds = PlayerPrefs.GetString("MutedEnemyIds", string.Empty).Split(new[] { "-" }, StringSplitOptions.RemoveEmptyEntries);
            _options.SetMutedEnemyIds(mutedEnemyIds.ToList().ConvertAll<long>(long.Parse));

            string chatFilter = PlayerPrefs.GetString("ChatFilterSelection");
            List<string> chatFilterSelection = string.IsNullOrEmpty(chatFilter)
                ? new List<string>()
                : chatFilter.Split(new[] { ";" }, StringSplitOptions.RemoveEmptyEntries).ToList();
            _options.SetChatFilterSelection(chatFilterSelection);

            string language = PlayerPrefs.GetString("Language");
            // With no stored language, the system language is mapped. Russian is kept, Swedish,
            // Dutch and German map to German, Portuguese and Spanish map to Spanish, and anything
            // else maps to English. The code is then taken from the First element that
            // ToCountryCode returns.
            if (string.IsNullOrEmpty(language))
            {
                SystemLanguage selectedLanguage;
                SystemLanguage systemLanguage = UnityEngine.Application.systemLanguage;
                switch (systemLanguage)
                {
                    case SystemLanguage.Russian:
                        selectedLanguage = systemLanguage;
                        break;
                    case SystemLanguage.Swedish:
                    case SystemLanguage.Dutch:
                    case SystemLanguage.German:
                        selectedLanguage = SystemLanguage.German;
                        break;
                    case SystemLanguage.Portuguese:
                    case SystemLanguage.Spanish:
                        selectedLanguage = SystemLanguage.Spanish;
                        break;
                    default:
                        selectedLanguage = SystemLanguage.English;
                        break;
                }

                language = selectedLanguage.ToCountryCode().First;
            }

            // Goes through the public setter, so the chosen language is also written to the
            // "Language" key.
            SetLanguage(language);
            _options.SetUserAuthId(long.Parse(PlayerPrefs.GetString("AkkaServerAuthId", "-1")));
            _options.SetUserAuthKey(PlayerPrefs.GetString("AkkaServerAuthKey", string.Empty));
            _options.SetFacebookId(PlayerPrefs.GetString("FacebookIdKey", string.Empty));
            _options.SetUserAuthEmail(PlayerPrefs.GetString(OptionsItemType.UserAuthEmail.ToString(), string.Empty));

            // A default of 4 on a powerful device and 2 otherwise. It is used when the migration
            // branch runs or when "ChunkLoadRadius" is missing.
            int defaultChunkletRadius = DeviceInfo.IsPowerfulDevice ? 4 : 2;
            // A stored build number below 53 also covers a fresh install, where the key defaults
            // to 0. In that case the rating state, rate-us period and games-started count are
            // reset and the chunklet radius takes its device default. On devices not powerful
            // enough for single player, fancy graphics and the shadow projector are also turned
            // off. Because the number is set to 53 and written right after, this branch runs once.
            if (_buildNumber < 53)
            {
                _options.SetIsRated(false);
                _options.SetRateUsPeriod(FirstTimeRateUsPeriod);
                _options.SetGamesStarted(0);
                _options.SetChunkletLookRadius(defaultChunkletRadius);
                if (!DeviceInfo.IsPowerfulForSingleplayer)
                {
                    _options.SetFancyGraphics(false);
                    _options.SetEnableShadowProjector(false);
                }

                Save();
            }
            else
            {
                _options.SetChunkletLookRadius(PlayerPrefs.GetInt("ChunkLoadRadius", defaultChunkletRadius));
            }

            _options.SetPersistentDataPath(UnityEngine.Application.persistentDataPath);
            _buildNumber = 53;
            PlayerPrefs.SetInt("BuildNumber", _buildNumber);
            _options.SetLastSessionType((SessionType)PlayerPrefs.GetInt("LastSessionType", 0));
            _options.SetFacebookName(PlayerPrefs.GetString("FacebookNameKey"));

            // The identifier is generated only when the key is absent, and is saved immediately.
            // Later runs reuse the stored value.
            if (PlayerPrefs.HasKey("UniqueIdentifier"))
            {
                _options.SetUniqueIdentifier(PlayerPrefs.GetString("UniqueIdentifier"));
            }
            else
            {
                _options.SetUniqueIdentifier(GenerateUniqueIdentifier());
                PlayerPrefs.SetString("UniqueIdentifier", _options.UniqueIdentifier);
                Save();
            }

            // The logger is tagged with the identifier so its output can be tied to this install.
            SLogger.DevicePin = _options.UniqueIdentifier;

            var deferredPurchases = new Dictionary<string, string>();
            string purchases = PlayerPrefs.GetString("DeferredPurchases");
            try
            {
                // Entries are separated by ';', and each must split on '|' into exactly two parts
                // to be kept. An exception inside the loop, for example from Add on a repeated
                // key, is logged. Entries added before it stay in the dictionary.
                List<string> entries = purchases.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).ToList();
                foreach (string entry in entries)
                {
                    string[] parts = entry.Split('|');
                    if (parts.Length == 2)
                    {
                        deferredPurchases.Add(parts[0], parts[1]);
                    }
                }
            }
            catch (Exception exception)
            {
                SLogger.LogException(exception);
            }

            _options.SetDeferredPurchases(deferredPurchases);

            purchases = PlayerPrefs.GetString("IOSDeferredPurchases");
            var iosDeferredPurchases = new List<string>();
            try
            {
                iosDeferredPurchases = purchases.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            }
            catch (Exception exception)
            {
                SLogger.LogException(exception);
            }

            _options.SetIOSDeferredPurchases(iosDeferredPurchases);
            _options.SetEnableChat(PlayerPrefs.GetInt("EnableChat", 1) == 1);
            _options.SetParentalControlEmail(PlayerPrefs.GetString("ParentalControlEmail"));
            _options.SetParentalControlPassword(PlayerPrefs.GetString("ParentalControlPassword"));

            // Only a stored value of int.MaxValue is loaded as is. Any other value, including 0
            // from a missing key, is replaced by 0 through the public setter, which also writes 0
            // to the key.
            int confirmationCode = PlayerPrefs.GetInt("ParentalControlConfirmationCode");
            if (confirmationCode != int.MaxValue)
            {
                SetParentalControlConfirmationCode(0);
            }
            else
            {
                _options.SetParentalControlConfirmationCode(confirmationCode);
            }

            _options.SetEnableFPS(PlayerPrefs.GetInt("EnableFPS", 0) == 1);
            _options.SetAverageFPSInterval(PlayerPrefs.GetInt("EnableAverageFPS", 0));
            // Read as a float and truncated to long, matching how SetCoins stores the value.
            _options.SetCoins((long)PlayerPrefs.GetFloat("Coins", 0f));
            _options.SetLoginSucceededCounter(PlayerPrefs.GetInt("LoginSucceededCounter"));
        }

        private void SetSkin(long value)
        {
            _options.SetSkin(value);
            // Narrowed to int because the value is stored with SetInt.
            PlayerPrefs.SetInt("Skin", (int)value);
        }

        private void OnChangeEnableAutoHighlightMyChunks()
        {
            // Each raiser copies the delegate to a local first, so a handler unsubscribing between
            // the null check and the call cannot cause a null invocation.
            Action handler = ChangeEnableAutoHighlightMyChunks;
            if (handler != null)
            {
                handler();
            }
        }

        private void OnChangeTimeAutoHideMyChunks()
        {
            Action handler = ChangeTimeAutoHideMyChunks;
            if (handler != null)
            {
                handler();
            }
        }

        private void OnOptionsSaved()
        {
            Action handler = OptionsSaved;
            if (handler != null)
            {
                handler();
            }
        }

        private void OnChangeSkinSucceeded()
        {
            Action handler = ChangeSkinSucceeded;
            if (handler != null)
            {
                handler();
            }
        }

        protected virtual void OnUpdateUserAccountSucceeded()
        {
            Action handler = UpdateUserAccountSucceeded;
            if (handler != null)
            {
                handler();
            }
        }

        private void OnChangeUserAuthPasswordSucceeded()
        {
            Action handler = ChangeUserAuthPasswordSucceeded;
            if (handler != null)
            {
                handler();
            }
        }

        private void OnChangeUserAuthPasswordFailed(ActionError actionError)
        {
            Action<ActionError> handler = ChangeUserAuthPasswordFailed;
            if (handler != null)
            {
                handler(actionError);
            }
        }

        protected void OnChangeEnableFPS()
        {
            Action handler = ChangeEnableFPS;
            if (handler != null)
            {
                handler();
            }
        }

        protected virtual void OnUpdateUserAccountFailed(ActionError actionError)
        {
            Action<ActionError> handler = UpdateUserAccountFailed;
            if (handler != null)
            {
                handler(actionError);
            }
        }

        /// <summary>
        /// Returns true only on the first call on a day that differs from the stored one, and
        /// stores today's date as a short date string. A second start on the same day returns
        /// false.
        /// </summary>
        private bool CheckFirstStartGameToDay()
        {
            if (PlayerPrefs.GetString("LastDateApplicationStarted", string.Empty) == DateTime.Today.ToShortDateString())
            {
                return false;
            }

            PlayerPrefs.SetString("LastDateApplicationStarted", DateTime.Today.ToShortDateString());
            return true;
        }
        #endregion
    }
}
