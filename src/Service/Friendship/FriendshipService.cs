/*
 * Keeps the client's friend list, friend requests and private chat in step with the server, and
 * saves chat history to a file between sessions. The constructor subscribes to the server event
 * source, and its handlers update shared state and re-raise the results as this class's own
 * events. Public calls check the target's friendship status before passing requests to the action
 * service. AllUsers and the per-friend message lists are shared across handlers and guarded by one
 * lock object. The message lists are written to disk after each change that goes through
 * AddMessage, GetChatHistory or a friend-list prune.
 */
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Planet.Enums;
using Planet.Model.View.Friendship;
using Planet.Model.Options;
using Planet.Service.Network;
using Planet.Service.Tools;
using Planet.Tools;
using protocol;

namespace Planet.Service.Friendship
{
	internal class FriendshipService : IFriendshipService
	{
		public event System.Action<FriendshipAction> ActionFailed;

		public event System.Action<long, string, bool> Chatted;

		public event System.Action<Dictionary<long, UserInfo>> FindUserSucceeded;

		public event System.Action FriendListUpdated;

		public event System.Action<pUserInfo> FriendshipCancelled;

		public event System.Action<pUserInfo, bool> FriendshipReplied;

		public event System.Action<pUserInfo> FriendshipRequested;

		public event System.Action<pUserInfo, bool> FriendUpdated;
		
		private readonly string _chatHistoryFilePath;
		/// <summary>
		/// Guards both AllUsers and _chatMessages. Monitor locks are re-entrant, so nested paths
		/// such as GetFirstUnreadUserId to HasUnreadMessages to GetChatHistory can take it again on
		/// the same thread.
		/// </summary>
		private readonly object _lockObject = new object();
		private readonly IOptions _options;
		private readonly IProcessActionService _processActionService;
		private readonly IToolsService _toolsService;

		/// <summary>
		/// Chat messages keyed by user id. Approved friends get an empty list when the friend list
		/// arrives, and AddMessage stores only for ids already present here.
		/// </summary>
		private Dictionary<long, List<ChatMessage>> _chatMessages = new Dictionary<long, List<ChatMessage>>();
		/// <summary>
		/// long.MinValue means no user throughout this class.
		/// </summary>
		private long _lastChattedUser = long.MinValue;

		public FriendshipService(IProcessActionService processActionService, IProcessEventService processEventService,
			IToolsService toolsService, IOptions options)
		{
			AllUsers = new Dictionary<long, UserInfo>();

			_processActionService = processActionService;
			_toolsService = toolsService;
			_options = options;
			// The history file is opened at construction, so the data path in the options must
			// already be valid here.
			_chatHistoryFilePath = _options.PersistentDataPath + "/chatHistory.dat";

			processEventService.FriendshipRequest += ProcessEventServiceOnFriendshipRequest;
			processEventService.FriendshipReply += ProcessEventServiceOnFriendshipReply;
			processEventService.FriendUpdated += ProcessEventServiceOnFriendUpdated;
			processEventService.FriendshipCancelled += ProcessEventServiceOnFriendshipCancelled;
			processEventService.FriendChat += ProcessEventServiceOnFriendChat;
			processEventService.FriendList += ProcessEventServiceOnFriendList;
			processEventService.FindUserSucceeded += ProcessEventServiceOnFindUserSucceeded;
			processEventService.ActionFailed += ProcessEventServiceOnActionFailed;
			processEventService.MyPlayerUpdated += ProcessEventServiceOnUpdatePlayerInfo;

			// Runs after the handlers are attached, so a saved history is loaded before any friend
			// list arrives to prune it.
			DeserializeChatHistory();
		}

		public Dictionary<long, UserInfo> AllUsers { get; private set; }
		/// <summary>
		/// True when at least one friend's newest message is unread.
		/// </summary>
		public bool HasAnyUnreadMessages => GetFirstUnreadUserId() != long.MinValue;

		public bool HistoryExists
		{
			get
			{
				lock (_lockObject)
				{
					return _chatMessages.Any(t => t.Value.Count > 0);
				}
			}
		}

		public bool IsInBattle { get; set; }

		public long LastChattedUser
		{
			// Reading returns the stored id and resets it to long.MinValue, so each chat can be
			// picked up only once. Example: after a message from user 42, the first read gives 42
			// and the next gives long.MinValue.
			get
			{
				var result = _lastChattedUser;
				_lastChattedUser = long.MinValue;
				return result;
			}
			private set { _lastChattedUser = value; }
		}

		public int MaxMessageLength
		{
			get { return _toolsService.SetupProtocolSettings.MaxChatMessageLength; }
		}

		public int MaxPlayerNameLength
		{
			get { return _toolsService.SetupProtocolSettings.MaxNicknameLength; }
		}

		public long SelectedUserId { get; set; }

		public void CancelFriendship(long userId)
		{
			// Only friends with Approved status can be removed. Their local messages are dropped
			// at once, without rewriting the file.
			if (!CheckStatus(userId, FriendshipStatus.Approved, FriendshipAction.CancelFriendship))
			{
				return;
			}

			_processActionService.CancelFriendship(userId);
			RemoveChatHistory(userId);
		}

		public void DeleteHistory()
		{
			// Removes the file first, then empties each list but keeps the keys, so approved
			// friends can still receive messages.
			File.Delete(_chatHistoryFilePath);
			lock (_lockObject)
			{
				foreach (var list in _chatMessages)
				{
					list.Value.Clear();
				}
			}
		}

		public void FriendChat(long userId, string message)
		{
			if (!CheckStatus(userId, FriendshipStatus.Approved, FriendshipAction.Chat))
			{
				return;
			}

			if (_options.EnableChat == false)
			{
				SLogger.LogError(SLogger.LogComponents.Friendship, "Can't send private chat message if Parental Control is enabled");
				return;
			}

			// The length check comes before the empty check, so a null message would throw here
			// before string.IsNullOrEmpty is reached.
			if (message.Length > MaxMessageLength)
			{
				SLogger.LogError(SLogger.LogComponents.Friendship, "Message length is greater than max message length");
				OnActionFailed(FriendshipAction.Chat);
				return;
			}

			if (string.IsNullOrEmpty(message))
			{
				SLogger.LogError(SLogger.LogComponents.Friendship, "Message is empty");
				OnActionFailed(FriendshipAction.Chat);
				return;
			}

			_processActionService.FriendChat(userId, message);
			// The sent message is stored as already read and saved, unless chat is disabled in the
			// options.
			AddMessage(userId, message, true);
		}

		public void FriendshipReply(long userId, bool isAccepted)
		{
			if (!CheckStatus(userId, FriendshipStatus.Pending, FriendshipAction.Chat))
			{
				return;
			}

			_processActionService.FriendshipReply(userId, isAccepted);
		}

		/// <summary>
		/// CheckStatus treats users missing from AllUsers as None, so a request goes through only
		/// for users who are not friends and have no request pending.
		/// </summary>
		public void FriendshipRequest(long userId)
		{
			if (!CheckStatus(userId, FriendshipStatus.None, FriendshipAction.Chat))
			{
				return;
			}

			_processActionService.FriendshipRequest(userId);
		}

		public List<ChatMessage> GetChatHistory(long userId, bool markAsRead = false)
		{
			lock (_lockObject)
			{
				List<ChatMessage> messages;
				// When the user has no entry, the method returns null whatever markAsRead says.
				// Marking as read rewrites the whole history file while the lock is held.
				if (_chatMessages.TryGetValue(userId, out messages) && markAsRead)
				{
					foreach (var chatMessage in messages)
					{
						chatMessage.IsRead = true;
					}

					SerializeChatHistory();
				}

				return messages;
			}
		}

		public FriendshipStatus GetFriendshipStatus(long userId)
		{
			lock (_lockObject)
			{
				UserInfo user;
				if (AllUsers.TryGetValue(userId, out user))
				{
					return user.Status;
				}

				return FriendshipStatus.None;
			}
		}

		public bool HasUnreadMessages(long userId)
		{
			var messages = GetChatHistory(userId);
			if (messages == null)
			{
				SLogger.LogError(SLogger.LogComponents.Friendship, "History cannot be null here");
				return false;
			}

			// Only the newest message decides the result, so older unread messages behind a read
			// one do not count.
			var lastMessage = messages.LastOrDefault();
			return lastMessage != null && !lastMessage.IsRead;
		}

		public void SearchFriend(string nickname)
		{
			_processActionService.FindFriend(nickname);
		}

		private void ProcessEventServiceOnActionFailed(ActionError actionError, pMessage.Type type)
		{
			// Message types not listed stay None and are ignored without an event.
			var friendshipAction = FriendshipAction.None;

			switch (type)
			{
				case pMessage.Type.FIND_FRIEND:
					friendshipAction = FriendshipAction.Search;
					break;
				case pMessage.Type.ASK_FRIENDSHIP:
					friendshipAction = FriendshipAction.FriendshipRequest;
					break;
				case pMessage.Type.REPLY_FRIENDSHIP:
					friendshipAction = FriendshipAction.ApproveFriendship;
					break;
				case pMessage.Type.CANCEL_FRIENDSHIP:
					friendshipAction = FriendshipAction.CancelFriendship;
					break;
				case pMessage.Type.CHAT:
					friendshipAction = FriendshipAction.Chat;
					break;
				case pMessage.Type.TELEPORT_USER:
					friendshipAction = FriendshipAction.Teleport;
					break;
			}

			if (friendshipAction == FriendshipAction.None)
			{
				return;
			}

			SLogger.LogError(SLogger.LogComponents.Friendship, $"{friendshipAction} is failed with error: {actionError}");
			// Failed teleports are only logged. All other mapped failures are also sent as a
			// problem report.
			if (friendshipAction != FriendshipAction.Teleport)
			{
				ProblemReportSender.SendReportAProblem($"{friendshipAction} is failed with error: {actionError}");
			}

			OnActionFailed(friendshipAction);
		}

		private void ProcessEventServiceOnFindUserSucceeded(List<pUserInfo> pUserInfos)
		{
			SLogger.Log(SLogger.LogComponents.Friendship, () => "ProcessEventServiceOnFindUserSucceeded");
			lock (_lockObject)
			{
				var result = new Dictionary<long, UserInfo>();
				foreach (var pUserInfo in pUserInfos)
				{
					UserInfo userInfo;
					if (AllUsers.TryGetValue(pUserInfo.id, out userInfo) == false)
					{
						// Users already in AllUsers keep their existing instance and status. All
						// others are new, and GetFriendshipStatus gives them None because they are
						// absent from AllUsers.
						userInfo = new UserInfo(pUserInfo, GetFriendshipStatus(pUserInfo.id));
					}

					// Dictionary.Add throws if the search result holds the same id twice.
					result.Add(pUserInfo.id, userInfo);
					SLogger.Log(SLogger.LogComponents.Friendship, () => "Found user: " + pUserInfo.nickname);
				}

				// The event is raised while the lock is still held.
				OnFindUserSucceeded(result);
			}
		}

		private void ProcessEventServiceOnFriendChat(long userId, string message)
		{
			SLogger.Log(SLogger.LogComponents.Friendship, () => $"ProcessEventServiceOnFriendChat [userId: {userId}; message: {message}]");
			lock (_lockObject)
			{
				UserInfo userInfo;
				// A message from someone who is not an approved friend is logged but still passed
				// to AddMessage, which drops it when no list exists for that id.
				if (!AllUsers.TryGetValue(userId, out userInfo) || userInfo.Status != FriendshipStatus.Approved)
				{
					SLogger.LogError(SLogger.LogComponents.Friendship, "User that sent a message isn't in Approved list. This shouldn't happen ©");
				}
			}

			AddMessage(userId, message, false);
		}

		private void ProcessEventServiceOnFriendList(List<pFriend> pFriends)
		{
			lock (_lockObject)
			{
				// The list from the server replaces AllUsers completely.
				AllUsers.Clear();

				SLogger.Log(SLogger.LogComponents.Friendship, () => $"ProcessEventServiceOnFriendList [approved: {pFriends.Count(i => i.status == pFriendStatus.APPROVED)}; "
				                                                    + $"pending: {pFriends.Count(i => i.status == pFriendStatus.PENDING)}]");

				foreach (var pFriend in pFriends)
				{
					FriendshipStatus status;
					var info = pFriend.info;
					switch (pFriend.status)
					{
						case pFriendStatus.APPROVED:
							status = FriendshipStatus.Approved;
							break;
						case pFriendStatus.PENDING:
							status = FriendshipStatus.Pending;
							break;
						default:
							// Any status other than approved or pending throws and stops the
							// rebuild partway, so later friends are missing and the update event
							// is not raised.
							throw new System.ArgumentOutOfRangeException();
					}

					var newUser = new UserInfo(pFriend.info, status);
					AllUsers.Add(info.id, newUser);

					if (pFriend.status == pFriendStatus.APPROVED && _chatMessages.ContainsKey(info.id) == false)
					{
						_chatMessages.Add(info.id, new List<ChatMessage>());
					}

					SLogger.Log(SLogger.LogComponents.Friendship, () => $"{status}: [{info.id}:{info.nickname} | is online: {info.statusSpecified}:{info.status == pUserStatus.ONLINE}]");
				}

				// Keeps history for every id in the new list, pending ones included, and drops ids
				// that no longer appear. Example: with stored ids {1, 2} and friends {2, 3}, id 1
				// is removed and the file is rewritten.
				var removedIds = _chatMessages.Keys.Except(pFriends.Select(t => t.info.id)).ToList();
				foreach (var id in removedIds)
				{
					SLogger.Log(SLogger.LogComponents.Friendship, () => $"Removed from chat messages: {id}");
					_chatMessages.Remove(id);
				}

				if (removedIds.Count > 0)
				{
					SerializeChatHistory();
				}

				OnFriendListUpdated();
			}
		}

		private void ProcessEventServiceOnFriendshipCancelled(pUserInfo userInfo)
		{
			SLogger.Log(SLogger.LogComponents.Friendship, () => $"ProcessEventServiceOnFriendshipCancelled [id: {userInfo.id}; nickname: {userInfo.nickname}]");
			// The local messages go before subscribers are told, so handlers already see the
			// friend without history.
			RemoveChatHistory(userInfo.id);
			OnFriendshipCancelled(userInfo);
		}

		private void ProcessEventServiceOnFriendshipReply(pUserInfo userInfo, bool isAccepted)
		{
			SLogger.Log(SLogger.LogComponents.Friendship, () => $"{userInfo.nickname} {(isAccepted ? "added you to friends" : "refused your friendship")}");
			OnFriendshipReplied(userInfo, isAccepted);
		}

		private void ProcessEventServiceOnFriendshipRequest(pUserInfo userInfo)
		{
			SLogger.Log(SLogger.LogComponents.Friendship, () => "ProcessEventServiceOnFriendshipRequest");
			OnFriendshipRequested(userInfo);
		}

		private void ProcessEventServiceOnFriendUpdated(pFriend friendInfo, bool showAlert)
		{
			lock (_lockObject)
			{
				UserInfo targetUser;
				if (AllUsers.TryGetValue(friendInfo.info.id, out targetUser))
				{
					// Subscribers are asked to alert only when the friend is now online and the
					// server asked for an alert.
					var notify = friendInfo.info.status == pUserStatus.ONLINE && showAlert;

					targetUser.Update(friendInfo.info);

					SLogger.Log(SLogger.LogComponents.Friendship,
						() => $"ProcessEventServiceOnFriendUpdated [id: {friendInfo.info.id}; nickname: {friendInfo.info.nickname}; skin: {friendInfo.info.skin}; isOnline: {friendInfo.info.status == pUserStatus.ONLINE}]");

					OnFriendUpdated(friendInfo.info, notify);
				}
				else
				{
					SLogger.LogError(SLogger.LogComponents.Friendship,
						$"Can't find user in AllUsers collection [id: {friendInfo.info.id}; nickname: {friendInfo.info.nickname}; skin: {friendInfo.info.skin}; isOnline: {friendInfo.info.status == pUserStatus.ONLINE}]");
				}
			}
		}

		private void ProcessEventServiceOnUpdatePlayerInfo(pPlayer playerInfo)
		{
			// The player counts as in battle only when the tick field is present and non-zero.
			IsInBattle = playerInfo.in_battle_till_tickSpecified && playerInfo.in_battle_till_tick != 0;
		}

		private void AddMessage(long userId, string message, bool isMine)
		{
			// When chat is disabled, incoming and outgoing messages are neither stored nor raised
			// as Chatted.
			if (_options.EnableChat == false)
			{
				return;
			}

			lock (_lockObject)
			{
				// Set even when no list exists for the id, so LastChattedUser can point at a user
				// with no stored messages.
				LastChattedUser = userId;
				if (_chatMessages.ContainsKey(userId))
				{
					// The message starts as read when it is the player's own or when its sender is
					// the open conversation. Example: with SelectedUserId 7, a message from 7 is
					// read and one from 8 is unread.
					_chatMessages[userId].Add(new ChatMessage(message, isMine, isMine || userId == SelectedUserId));
				}
				else
				{
					SLogger.LogError(SLogger.LogComponents.Friendship, "_chatMessage doesn't contain such userId. This shouldn't happen.");
				}

				// The Chatted event and the file write both happen inside the lock, and the file
				// is rewritten even when the message was not stored.
				OnChatted(userId, message, isMine);
				SerializeChatHistory();
			}
		}

		private bool CheckStatus(long targetUserId, FriendshipStatus status, FriendshipAction action)
		{
			// Unknown users count as None, so a None check passes for them.
			var contactStatus = GetFriendshipStatus(targetUserId);

			if (contactStatus != status)
			{
				SLogger.LogError(SLogger.LogComponents.Friendship, $"Can't {action} for user with status: {contactStatus}");
				return false;
			}

			return true;
		}

		private long GetFirstUnreadUserId()
		{
			lock (_lockObject)
			{
				// Returns the first unread id in the dictionary's enumeration order, which is not
				// necessarily the most recent.
				foreach (var list in _chatMessages)
				{
					if (HasUnreadMessages(list.Key))
					{
						return list.Key;
					}
				}
			}

			return long.MinValue;
		}

		private void OnActionFailed(FriendshipAction action)
		{
			// Copies the delegate to a local first, so a subscriber removed between the null check
			// and the call cannot make the call hit null. The other On methods do the same.
			System.Action<FriendshipAction> handler = ActionFailed;
			if (handler != null)
			{
				handler.Invoke(action);
			}
		}

		private void OnChatted(long userId, string message, bool isMine)
		{
			System.Action<long, string, bool> handler = Chatted;
			if (handler != null)
			{
				handler.Invoke(userId, message, isMine);
			}
		}

		private void OnFindUserSucceeded(Dictionary<long, UserInfo> result)
		{
			System.Action<Dictionary<long, UserInfo>> handler = FindUserSucceeded;
			if (handler != null)
			{
				handler.Invoke(result);
			}
		}

		private void OnFriendListUpdated()
		{
			System.Action handler = FriendListUpdated;
			if (handler != null)
			{
				handler.Invoke();
			}
		}

		private void OnFriendshipCancelled(pUserInfo source)
		{
			System.Action<pUserInfo> handler = FriendshipCancelled;
			if (handler != null)
			{
				handler.Invoke(source);
			}
		}

		private void OnFriendshipReplied(pUserInfo source, bool isAccepted)
		{
			System.Action<pUserInfo, bool> handler = FriendshipReplied;
			if (handler != null)
			{
				handler.Invoke(source, isAccepted);
			}
		}

		private void OnFriendshipRequested(pUserInfo info)
		{
			System.Action<pUserInfo> handler = FriendshipRequested;
			if (handler != null)
			{
				handler.Invoke(info);
			}
		}

		private void OnFriendUpdated(pUserInfo source, bool notify)
		{
			System.Action<pUserInfo, bool> handler = FriendUpdated;
			if (handler != null)
			{
				handler.Invoke(source, notify);
			}
		}

		private void RemoveChatHistory(long userId)
		{
			lock (_lockObject)
			{
				if (_chatMessages.ContainsKey(userId))
				{
					_chatMessages.Remove(userId);
				}
			}
		}

		/// <summary>
		/// A missing or unreadable file leaves the empty dictionary from the field initializer.
		/// Both catches delete the file, and File.Delete does nothing when the file is absent.
		/// </summary>
		private void DeserializeChatHistory()
		{
			try
			{
				using (var fileStream = new FileStream(_chatHistoryFilePath, FileMode.Open))
				{
					// An empty file counts as no history instead of a read error.
					if (fileStream.Length == 0)
						return;

					var serializer = new DataContractSerializer(typeof(Dictionary<long, List<ChatMessage>>));
					_chatMessages = (Dictionary<long, List<ChatMessage>>) serializer.ReadObject(fileStream);
					// Points LastChattedUser at the first friend with an unread last message, or
					// long.MinValue if there is none.
					LastChattedUser = GetFirstUnreadUserId();
				}
			}
			catch (System.InvalidCastException)
			{
				SLogger.LogWarning(SLogger.LogComponents.Friendship, () => "Format changed. Deleting chat history file");
				File.Delete(_chatHistoryFilePath);
			}
			catch (System.Exception exception)
			{
				File.Delete(_chatHistoryFilePath);
				SLogger.LogException(SLogger.LogComponents.Friendship, exception);
			}
		}

		private void SerializeChatHistory()
		{
			try
			{
				// FileMode.Create truncates any existing file, so each save replaces the whole
				// history. Write errors are only logged.
				using (var fileStream = new FileStream(_chatHistoryFilePath, FileMode.Create))
				{
					var serializer = new DataContractSerializer(typeof(Dictionary<long, List<ChatMessage>>));
					serializer.WriteObject(fileStream, _chatMessages);
				}
			}
			catch (System.Exception exception)
			{
				SLogger.LogException(SLogger.LogComponents.Friendship, exception);
			}
		}
	}
}
