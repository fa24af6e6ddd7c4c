// E-mail accounts on the multiplayer stand-in: registering with an e-mail (the stand-in makes the password and
// mails it), signing in again with the e-mail and the password from any device, the password's reset (a new one
// mailed) and its change in the options. A mail is written to the server's output: to whom, its subject, its text.
using System;
using System.Linq;
using protocol;

namespace Server {
	public partial class GameServer {
		const string PasswordLetters = "abcdefghjkmnpqrstuvwxyz23456789";

		// The e-mail windows' register action: a registration sends the e-mail and a nickname, signing in the e-mail
		// and the password typed.
		void RegisterEmail (Session session, pRegisterCredentials credentials)
		{
			Account account = m_Accounts.Values.FirstOrDefault (a => string.Equals (a.Email, credentials.email, StringComparison.OrdinalIgnoreCase));
			if (string.IsNullOrEmpty (credentials.password)) {
				ActionError? error = account != null ? ActionError.ErrorEmailAlreadyRegister : NicknameTaken (credentials.nickname) ? ActionError.ErrorNicknameTaken : (ActionError?)null;
				if (error != null) {
					RegisterFailed (session, error.Value);
					return;
				}
				account = AddAccount (session, credentials.device_id, credentials.nickname);
				account.Email = credentials.email;
				NewPassword (account, "Your account");
			} else if (account == null || account.Password != credentials.password) {
				RegisterFailed (session, account == null ? ActionError.ErrorBadCredentials : ActionError.ErrorWrongAuthPassword);
				return;
			}
			Registered (session, account, pCredentialsType.EMAIL);
		}

		[On (pMessage.Type.RESET_PASSWORD_ACTION)]
		void ResetPassword (Session session, pMessage message)
		{
			Account account = m_Accounts.Values.FirstOrDefault (a => string.Equals (a.Email, message.reset_password_action.email, StringComparison.OrdinalIgnoreCase));
			if (account == null) {
				ActionFailed (session, message, ActionError.ErrorInvalidRequest);
				return;
			}
			NewPassword (account, "Your new password");
			ActionSucceeded (session, message);
		}

		[On (pMessage.Type.ChangePassword)]
		void ChangePassword (Session session, pMessage message)
		{
			Account account = session.Account;
			pChangePasswordAction action = message.change_password_action;
			if (account == null || account.Email == null) {
				ActionFailed (session, message, ActionError.INVALID_REQUEST);
			} else if (account.Password != action.old_password) {
				ActionFailed (session, message, ActionError.INVALID_PASSWORD);
			} else {
				account.Password = action.new_password;
				ActionSucceeded (session, message);
			}
		}

		void NewPassword (Account account, string subject)
		{
			account.Password = new string (Enumerable.Range (0, 8).Select (i => PasswordLetters[m_Random.Next (PasswordLetters.Length)]).ToArray ());
			Mail (account.Email, subject, "Hello " + account.Nickname + ", your password is " + account.Password);
		}

		static void Mail (string to, string subject, string text)
		{
			Console.WriteLine ("Mail to: {0} | Subject: {1} | {2}", to, subject, text);
		}
	}
}
