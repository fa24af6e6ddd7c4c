// Sign-in on the multiplayer stand-in: protocol setup, guest and Facebook registration (e-mail accounts in
// EmailAccounts.cs), login, restoring a session, ping, account updates and logout.
using System;
using System.Collections.Generic;
using System.Linq;
using Planet.Model.Singleplayer.Craft;
using protocol;

namespace Server {
	public partial class GameServer {
		public const long StartCoins = 100;
		readonly Dictionary<long, Account> m_Accounts = new Dictionary<long, Account> ();
		readonly Random m_Random = new Random ();
		long m_LastAccountId = 1000;

		[On (pMessage.Type.SETUP_PROTOCOL_ACTION)]
		void SetupProtocol (Session session, pMessage message)
		{
			session.Language = message.setup_protocol_action.language ?? message.setup_protocol_action.locale;
			var recipes = new SingleplayerRecipesFactory ();
			var settings = new pProtocolSettings {
				ping_interval_sec = 5, keep_alive_timeout_sec = 60, idle_timeout_sec = 3600,
				move_actions_interval_ms = 100, entity_moves_interval_ms = 200, max_subscribed_chunks = 169,
				max_put_block_distance = 6, max_hit_distance = 4, pick_up_radius = 2.5f, safe_height_to_fall = 3,
				gravity_acceleration = -0.08f, minTicksBetweenHits = 5, max_chat_message_length = 100,
				min_nickname_length = 3, max_nickname_length = 16, max_chunk_rent_days = 30, max_chunks_per_rent_action = 25,
			};
			for (int i = 0; i < 255; i++)
				settings.valid_block_types.Add (i);
			for (int i = 0; i < 500; i++)
				settings.valid_item_types.Add (i);
			settings.supported_map_templates.Add (0);
			settings.craft_recipes.AddRange (recipes.CraftRecipes);
			settings.furnace_recipes.AddRange (recipes.FurnaceRecipes);
			settings.inapps.AddRange (ShopInapps ());
			settings.old_products.AddRange (ShopProducts ());
			StoreSettings (settings);
			Send (session, new pMessage { type = pMessage.Type.SETUP_PROTOCOL_SUCCEEDED_EVENT, setup_protocol_succeeded_event = new pSetupProtocolSucceededEvent { protocol_settings = settings } });
		}

		// The shop catalogue: coin packs bought in the app's store, and what coins buy.
		static IEnumerable<pInapp> ShopInapps ()
		{
			yield return new pInapp { id = 1, sku = "coins_1000", price = 0.99f, price_string = "0.99", revenue_amount = 1000, is_visible = true };
			yield return new pInapp { id = 2, sku = "coins_5000", price = 3.99f, price_string = "3.99", revenue_amount = 5000, is_visible = true };
		}

		static IEnumerable<pOldProduct> ShopProducts ()
		{
			yield return new pOldProduct { id = 1, key = "remove_ads", type = OldProductType.RemoveAds, price = 500 };
		}

		[On (pMessage.Type.REGISTER_ACTION)]
		void Register (Session session, pMessage message)
		{
			pRegisterCredentials credentials = message.register_action.register_credentials;
			if (string.IsNullOrEmpty (credentials.device_id)) {
				RegisterFailed (session, ActionError.ErrorInvalidDeviceId);
				return;
			}
			if (credentials.type == pCredentialsType.EMAIL) {
				RegisterEmail (session, credentials);
				return;
			}
			// A Facebook user is registered once: registering again gives back the same account.
			bool facebook = credentials.type == pCredentialsType.FACEBOOK && !string.IsNullOrEmpty (credentials.fb_id);
			Account account = facebook ? m_Accounts.Values.FirstOrDefault (a => a.FacebookId == credentials.fb_id) : null;
			string nickname = string.IsNullOrEmpty (credentials.nickname) ? null : credentials.nickname;
			if (account == null && NicknameTaken (nickname)) {
				RegisterFailed (session, ActionError.ErrorNicknameTaken);
				return;
			}
			if (account == null) {
				account = AddAccount (session, credentials.device_id, nickname);
				account.FacebookId = facebook ? credentials.fb_id : null;
			}
			Registered (session, account, facebook ? pCredentialsType.FACEBOOK : pCredentialsType.GUEST);
		}

		bool NicknameTaken (string nickname)
		{
			return nickname != null && m_Accounts.Values.Any (a => string.Equals (a.Nickname, nickname, StringComparison.OrdinalIgnoreCase));
		}

		Account AddAccount (Session session, string deviceId, string nickname)
		{
			var account = new Account { Id = ++m_LastAccountId, DeviceId = deviceId, AuthKey = NewKey (), Coins = StartCoins, Language = session.Language ?? "en" };
			account.Nickname = string.IsNullOrEmpty (nickname) ? "Guest" + account.Id : nickname;
			m_Accounts[account.Id] = account;
			NewAccount (account);
			return account;
		}

		void Registered (Session session, Account account, pCredentialsType type)
		{
			Send (session, new pMessage {
				type = pMessage.Type.REGISTER_SUCCEEDED_EVENT,
				register_succeeded_event = new pRegisterSucceededEvent {
					login_credentials = new pLoginCredentials { type = type, id = account.Id, device_id = account.DeviceId, auth_key = account.AuthKey, fb_id = account.FacebookId },
				},
			});
		}

		void RegisterFailed (Session session, ActionError error)
		{
			Send (session, new pMessage { type = pMessage.Type.REGISTER_FAILED_EVENT, register_failed_event = new pRegisterFailedEvent { error_code = error } });
		}

		string NewKey ()
		{
			var bytes = new byte[16];
			m_Random.NextBytes (bytes);
			return Convert.ToBase64String (bytes);
		}

		[On (pMessage.Type.LOGIN_ACTION)]
		void Login (Session session, pMessage message)
		{
			pLoginCredentials credentials = message.login_action.login_credentials;
			Account account;
			if (!m_Accounts.TryGetValue (credentials.id, out account)) {
				LoginFailed (session, ActionError.ErrorUnknownUser);
				return;
			}
			if (account.AuthKey != credentials.auth_key || credentials.type == pCredentialsType.FACEBOOK && credentials.fb_id != account.FacebookId) {
				LoginFailed (session, ActionError.ErrorBadCredentials);
				return;
			}
			SignIn (session, account);
			Send (session, new pMessage {
				type = pMessage.Type.LOGIN_SUCCEEDED_EVENT,
				login_succeeded_event = new pLoginSucceededEvent { user_account = account.ToUserAccount (), session_secret = account.SessionSecret },
			});
			FriendsSignedIn (session);
			DailyBonus (session);
		}

		void LoginFailed (Session session, ActionError error)
		{
			Send (session, new pMessage { type = pMessage.Type.LOGIN_FAILED_EVENT, login_failed_event = new pLoginFailedEvent { error_code = error } });
		}

		void SignIn (Session session, Account account)
		{
			// One session an account: an older connection of the same account is logged out.
			foreach (Session other in m_Sessions.Where (s => s != session && s.Account == account).ToList ()) {
				LeaveRoom (other);
				other.Account = null;
				Send (other, new pMessage { type = pMessage.Type.REMOTE_LOGOUT_EVENT, remote_logout_event = new pRemoteLogoutEvent { reason = pRemoteLogoutReason.Double } });
			}
			session.Account = account;
			if (session.Language != null)
				account.Language = session.Language;
			account.SessionSecret = (long)(m_Random.NextDouble () * long.MaxValue);
		}

		[On (pMessage.Type.RESTORE_USER_SESSION_ACTION)]
		void RestoreSession (Session session, pMessage message)
		{
			pRestoreUserSessionAction action = message.restore_user_session_action;
			Account account;
			if (!m_Accounts.TryGetValue (action.user_id, out account) || account.SessionSecret != action.session_secret || account.SessionSecret == 0) {
				Send (session, new pMessage { type = pMessage.Type.RESTORE_USER_SESSION_FAILED_EVENT, restore_user_session_failed_event = new pRestoreUserSessionFailedEvent { error_code = ActionError.ErrorBadCredentials } });
				return;
			}
			SignIn (session, account);
			Send (session, new pMessage {
				type = pMessage.Type.RESTORE_USER_SESSION_SUCCEEDED_EVENT,
				restore_user_session_succeeded_event = new pRestoreUserSessionSucceededEvent { user_account = account.ToUserAccount (), is_on_map = false, session_secret = account.SessionSecret },
			});
			FriendsSignedIn (session);
			DailyBonus (session);
		}

		[On (pMessage.Type.PING_ACTION)]
		void Ping (Session session, pMessage message)
		{
			Send (session, new pMessage { type = pMessage.Type.PING_EVENT });
		}

		[On (pMessage.Type.UPDATE_USER_ACCOUNT_ACTION)]
		void UpdateUserAccount (Session session, pMessage message)
		{
			Account account = session.Account;
			if (account == null)
				return;
			pUpdateUserAccountAction action = message.update_user_account_action;
			if (!string.IsNullOrEmpty (action.nickname))
				account.Nickname = action.nickname;
			if (action.skin != 0)
				account.Skin = action.skin;
			// The gender and age answer sends both; a skin or nickname change sends neither (a missing age reads 0).
			if (action.age > 0) {
				account.Gender = action.gender;
				account.Age = action.age;
			}
			account.IsAway = action.is_away;
			AccountUpdated (session);
		}

		public void AccountUpdated (Session session)
		{
			Send (session, new pMessage { type = pMessage.Type.USER_ACCOUNT_UPDATED_EVENT, user_account_updated_event = new pUserAccountUpdatedEvent { user_account = session.Account.ToUserAccount () } });
		}

		[On (pMessage.Type.LOGOUT_ACTION)]
		void Logout (Session session, pMessage message)
		{
			LeaveRoom (session);
			if (session.Account != null)
				session.Account.SessionSecret = 0;
			session.Account = null;
			Send (session, new pMessage { type = pMessage.Type.LOGOUT_SUCCEEDED_EVENT });
		}

		[On (pMessage.Type.DISCONNECT_ACTION)]
		void Disconnect (Session session, pMessage message)
		{
			LeaveRoom (session);
			session.Close ();
		}
	}
}
