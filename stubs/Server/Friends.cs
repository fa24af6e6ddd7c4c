// Friends on the multiplayer stand-in: finding players by nickname, friendship requests and replies, cancelling
// a friendship and chatting with a friend. Each side's friend list (its friends and the requests either way,
// pending) is sent after login and again after every change; the friends of a player who comes or goes are
// told with FRIEND_UPDATED.
using System;
using System.Collections.Generic;
using System.Linq;
using protocol;

namespace Server {
	public partial class GameServer {
		// Friendship requests not answered yet: (from, to) account ids.
		readonly HashSet<KeyValuePair<long, long>> m_FriendRequests = new HashSet<KeyValuePair<long, long>> ();

		Session SessionOf (long accountId)
		{
			return m_Sessions.FirstOrDefault (s => s.Account != null && s.Account.Id == accountId);
		}

		pUserInfo InfoOf (Account account)
		{
			Session session = SessionOf (account.Id);
			pUserInfo info = account.ToUserInfo (session != null ? session.Room : null);
			info.status = session != null ? pUserStatus.ONLINE : pUserStatus.OFFLINE;
			return info;
		}

		void SendFriendList (Session session)
		{
			Account account = session.Account;
			var list = new pFriendListEvent ();
			foreach (long id in account.Friends)
				list.list.Add (new pFriend { info = InfoOf (m_Accounts[id]), status = pFriendStatus.APPROVED });
			foreach (KeyValuePair<long, long> request in m_FriendRequests.Where (r => r.Key == account.Id || r.Value == account.Id))
				list.list.Add (new pFriend { info = InfoOf (m_Accounts[request.Key == account.Id ? request.Value : request.Key]), status = pFriendStatus.PENDING });
			Send (session, new pMessage { type = pMessage.Type.FRIEND_LIST_EVENT, friend_list_event = list });
		}

		// Sends the event to the account's session, if it is online, with its friend list after it.
		void TellFriend (long accountId, pMessage message)
		{
			Session session = SessionOf (accountId);
			if (session == null)
				return;
			if (message != null)
				Send (session, message);
			SendFriendList (session);
		}

		// After login: the player's friend list, and the player's friends see them come online.
		void FriendsSignedIn (Session session)
		{
			SendFriendList (session);
			FriendsUpdated (session.Account);
		}

		partial void Disconnected (Session session)
		{
			if (session.Account != null && SessionOf (session.Account.Id) == null)
				FriendsUpdated (session.Account);
		}

		void FriendsUpdated (Account account)
		{
			foreach (long id in account.Friends) {
				Session friend = SessionOf (id);
				if (friend != null)
					Send (friend, new pMessage {
						type = pMessage.Type.FRIEND_UPDATED_EVENT,
						friend_updated_event = new pFriendUpdatedEvent { friend = new pFriend { info = InfoOf (account), status = pFriendStatus.APPROVED }, show_alert = true },
					});
			}
		}

		[On (pMessage.Type.FIND_USER_ACTION)]
		void FindUser (Session session, pMessage message)
		{
			if (session.Account == null)
				return;
			string nickname = message.find_user_action.nickname ?? "";
			var found = new pFindUserSucceededEvent ();
			found.result.AddRange (m_Accounts.Values
				.Where (a => a != session.Account && a.Nickname.IndexOf (nickname, StringComparison.OrdinalIgnoreCase) >= 0)
				.OrderBy (a => a.Nickname).Take (20).Select (InfoOf));
			Send (session, new pMessage { type = pMessage.Type.FIND_USER_SUCCEEDED_EVENT, find_user_succeeded_event = found });
		}

		[On (pMessage.Type.FRIENDSHIP_REQUEST_ACTION)]
		void FriendshipRequest (Session session, pMessage message)
		{
			Account account = session.Account;
			long target = message.friendship_request_action.target_user_id;
			if (account == null)
				return;
			if (target == account.Id || !m_Accounts.ContainsKey (target) || account.Friends.Contains (target)
				|| m_FriendRequests.Contains (new KeyValuePair<long, long> (account.Id, target)) || m_FriendRequests.Contains (new KeyValuePair<long, long> (target, account.Id))) {
				ActionFailed (session, message, ActionError.INVALID_REQUEST);
				return;
			}
			m_FriendRequests.Add (new KeyValuePair<long, long> (account.Id, target));
			TellFriend (target, new pMessage { type = pMessage.Type.FRIENDSHIP_REQUEST_EVENT, friendship_request_event = new pFriendshipRequestEvent { source = InfoOf (account) } });
			SendFriendList (session);
		}

		[On (pMessage.Type.FRIENDSHIP_REPLY_ACTION)]
		void FriendshipReply (Session session, pMessage message)
		{
			Account account = session.Account;
			pFriendshipReplyAction action = message.friendship_reply_action;
			if (account == null)
				return;
			if (!m_FriendRequests.Remove (new KeyValuePair<long, long> (action.target_user_id, account.Id))) {
				ActionFailed (session, message, ActionError.INVALID_REQUEST);
				return;
			}
			Account requester = m_Accounts[action.target_user_id];
			if (action.is_accepted) {
				account.Friends.Add (requester.Id);
				requester.Friends.Add (account.Id);
			}
			TellFriend (requester.Id, new pMessage { type = pMessage.Type.FRIENDSHIP_REPLY_EVENT, friendship_reply_event = new pFriendshipReplyEvent { source = InfoOf (account), is_accepted = action.is_accepted } });
			SendFriendList (session);
		}

		[On (pMessage.Type.CANCEL_FRIENDSHIP_ACTION)]
		void CancelFriendship (Session session, pMessage message)
		{
			Account account = session.Account;
			long friendId = message.cancel_friendship_action.friend_id;
			if (account == null)
				return;
			if (!account.Friends.Remove (friendId)) {
				ActionFailed (session, message, ActionError.INVALID_REQUEST);
				return;
			}
			m_Accounts[friendId].Friends.Remove (account.Id);
			TellFriend (friendId, new pMessage { type = pMessage.Type.FRIENDSHIP_CANCELLED_EVENT, friendship_cancelled_event = new pFriendshipCancelledEvent { source = InfoOf (account) } });
			Send (session, new pMessage { type = pMessage.Type.FRIENDSHIP_CANCELLED_EVENT, friendship_cancelled_event = new pFriendshipCancelledEvent { source = InfoOf (m_Accounts[friendId]) } });
			SendFriendList (session);
		}

		[On (pMessage.Type.FRIEND_CHAT_ACTION)]
		void FriendChat (Session session, pMessage message)
		{
			Account account = session.Account;
			pFriendChatAction action = message.friend_chat_action;
			if (account == null)
				return;
			Session friend = SessionOf (action.friend_id);
			if (!account.Friends.Contains (action.friend_id) || friend == null) {
				ActionFailed (session, message, account.Friends.Contains (action.friend_id) ? ActionError.PlayerNotFound : ActionError.INVALID_REQUEST);
				return;
			}
			Send (friend, new pMessage { type = pMessage.Type.FRIEND_CHAT_EVENT, friend_chat_event = new pFriendChatEvent { source_user_id = account.Id, message = action.message } });
		}
	}
}
